using UnityEngine;

/// <summary>
/// Moves this object to the flock centre every frame.
/// </summary>
public class FollowBoidController : MonoBehaviour {

    public BoidController m_boidController;
    private Transform _transform;
	// Use this for initialization
	void Start () {
        _transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
        _transform.position = m_boidController.flockCenter;
	}
}

using UnityEngine;

// Keeps this object on its target for m_duration seconds, then gives it back to the pool; it goes
// back at once when the target is gone.
public class FollowTarget : MonoBehaviour
{
    public float m_duration = 1;

    private Transform _target;
    private float _timer;

    public void SetTarget(Transform p_target)
    {
        _target = p_target;
        _timer = m_duration;
    }

    void Update()
    {
        _timer -= Time.deltaTime;
        if (_target == null || !_target.gameObject.activeInHierarchy || _timer <= 0)
        {
            PoolManager.ReleaseObject(gameObject);
        }
        else
        {
            transform.position = _target.position;
        }
    }
}

using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public static bool Touching
    {
        get;
        private set;
    }

    // The first touch with no popup open starts the round.
    void Update()
    {
        Touching = Input.GetMouseButton(0);
        if (Input.GetMouseButtonDown(0) && !GameController.Started && !Popup.Opened.Exists(p => p != null))
        {
            GameController.StartGame();
            ControlHint.Hide();
        }
    }
}

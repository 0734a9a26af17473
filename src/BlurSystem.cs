/*
 * Switches a full-screen blur effect on or off, and between tinted variants, on the main camera
 * and on the camera tagged CameraUI. Callers use the static BlurScreen and BlurStop, which work
 * through the instance stored by Awake. Without that instance, BlurScreen falls through to
 * BlurStop, which only resets the static mode. The current mode is kept in a static field so that
 * a repeated request for the same mode does not reapply settings. Turning blur on switches the UI
 * camera off unless a one-shot flag says otherwise, and stopping switches it back on.
 */
using UnityEngine;

public enum BlurMode
{
    NoBlur,
    Normal,
    Dark,
    Desaturate
}

public class BlurSystem : MonoBehaviour
{
    /// <summary>
    /// Set by the most recent Awake; the static entry points touch components only when it is set.
    /// </summary>
    private static BlurSystem _instance = null;
    private static BlurMode _blurMode;

    private BlurBrightness _blur;
    private BlurBrightness _blurUI;
    /// <summary>
    /// Looked up lazily because the UI camera may not have been found in Start; each read while the
    /// field is still null rescans the cameras.
    /// </summary>
    private BlurBrightness BlurUI
    {
        get
        {
            if (_blurUI == null) InitBlurUI();
            return _blurUI;
        }
    }
    private Camera _cameraUI;

    /// <summary>
    /// One-shot flag: the next RenderImage leaves the UI camera enabled when this is true, then
    /// clears it.
    /// </summary>
    public static bool m_ignoreCameraUIDisable;

    private void Awake()
    {
        _instance = this;
        _blurMode = BlurMode.NoBlur;
        _blur = Camera.main.GetComponent<BlurBrightness>();
    }

    void Start()
    {
        InitBlurUI();
    }

    private void InitBlurUI()
    {
        // Camera.allCameras lists only enabled cameras, so the UI camera can be found only while
        // it is on, and the first camera with the tag is used.
        Camera[] cameras = Camera.allCameras;
        foreach (Camera camera in cameras)
        {
            if (camera.gameObject.tag == "CameraUI")
            {
                _cameraUI = camera;
                _blurUI = camera.gameObject.GetComponent<BlurBrightness>();
                break;
            }
        }
    }

    /// <summary>
    /// Turns the blur components on and sets the UI camera from the flag, then clears the flag so
    /// it applies to this call only.
    /// </summary>
    private void RenderImage()
    {
        if (_blur != null)
        {
            _blur.enabled = true;
        }
        if (_cameraUI != null)
        {
            _cameraUI.enabled = m_ignoreCameraUIDisable;
            m_ignoreCameraUIDisable = false;
        }
        if (BlurUI != null)
        {
            BlurUI.enabled = true;
        }
    }

    public static void BlurScreen(BlurMode p_mode = BlurMode.Normal)
    {
        if (_instance != null && p_mode != BlurMode.NoBlur)
        {
            // A repeat of the last mode leaves settings and components as they are and does not
            // consume the flag; for example, calling BlurScreen(Dark) twice configures only on the
            // first call.
            if (_blurMode != p_mode)
            {
                Color addColor = Color.black;
                Color multiColor = Color.white;
                float desaturateAmount = 0f;

                // Normal keeps the defaults (add black, multiply white, no desaturation), Dark
                // multiplies by 0.85 grey, and Desaturate fully desaturates and multiplies by 0.9.
                switch (p_mode)
                {
                    case BlurMode.Desaturate:
                        desaturateAmount = 1f;
                        multiColor = new Color(0.9f, 0.9f, 0.9f, 0.9f);
                        break;
                    case BlurMode.Dark:
                        multiColor = new Color(0.85f, 0.85f, 0.85f, 0.85f);
                        break;
                }

                if (_instance._blur != null)
                {
                    _instance._blur.m_desaturate = desaturateAmount;
                    _instance._blur.m_addColor = addColor;
                    _instance._blur.m_multiplyColor = multiColor;
                }
                if (_instance.BlurUI != null)
                {
                    _instance.BlurUI.m_desaturate = desaturateAmount;
                    _instance.BlurUI.m_addColor = addColor;
                    _instance.BlurUI.m_multiplyColor = multiColor;
                }
                _instance.RenderImage();
            }
            _blurMode = p_mode;
        }
        else
        {
            BlurStop();
        }
    }

    public static void BlurStop()
    {
        _blurMode = BlurMode.NoBlur;
        if (_instance != null)
        {
            _instance.DestroyImage();
        }
    }

    /// <summary>
    /// Reverses RenderImage, and re-enables the UI camera even if the flag had left it on.
    /// </summary>
    private void DestroyImage()
    {
        if (_blur != null)
        {
            _blur.enabled = false;
        }
        if (BlurUI != null)
        {
            BlurUI.enabled = false;
        }
        if (_cameraUI != null)
        {
            _cameraUI.enabled = true;
        }
    }
}

/*
 * Zooms a camera smoothly by changing its field of view. A pinch sets a pending offset, and each
 * frame Update eases the field of view toward the clamped target until less than 0.1 degrees
 * remain. DoReset snaps back to BaseFov.
 */
using UnityEngine;


[RequireComponent(typeof(Camera))]
[RequireComponent(typeof(PinchRecognizer))]
public class CKSpecialChemistryNewFovControl : MonoBehaviour
{
    [SerializeField]
    public float speedZoom = 30;
    [SerializeField]
    public float rangeFovMin = 5;
    [SerializeField]
    public float rangeFovMax = 40;
    [SerializeField]
    public float damper = 5;
    [SerializeField]
    public float speedZoomWin = 100;


    private float currentFov;
    private float targetFov = 0;
    private float fovOffset = 0;
    private Camera m_Camera;
    private float _baseFov = 0;

    public float BaseFov
    {
        get
        {
            return _baseFov;
        }
        set
        {
            _baseFov = value;
        }
    }

    public float CameraFov
    {
        get
        {
            return m_Camera.fieldOfView;
        }
        set
        {
            m_Camera.fieldOfView = value;
        }
    }

    /// <summary>
    /// The delegate writes a step through ref and reports whether it produced one.
    /// </summary>
    public delegate bool FunStep(ref float step);
    public FunStep WinZoomStep;

    void CheckInit()
    {
        // The default step reads the mouse wheel only while the pointer is inside this camera's
        // viewport. Outside it returns false without touching st; inside it yields the negated
        // scroll.
        if (WinZoomStep == null) WinZoomStep = (ref float st) =>
         {
             var screenCoord = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
             Vector3 viewportPoint = m_Camera.ScreenToViewportPoint(screenCoord);
             bool b = false;
             if (viewportPoint.x <= 1 && viewportPoint.x >= 0 &&
             viewportPoint.y <= 1 && viewportPoint.y >= 0)
             {
                 b = true;
             }

             if (!b)
             {
                 return false;
             }

             st = 0;

             float scroll = 0;
             scroll = Input.GetAxis("Mouse ScrollWheel");
             if (scroll != 0)
             {
                 st = -scroll;
                 return true;
             }
             return false;
         };
    }

    void Awake()
    {
        m_Camera = GetComponent<Camera>();
        // Overrides any Inspector value of rangeFovMax.
        rangeFovMax = 40;
    }

    void Update()
    {
        if (fovOffset != 0)
        {
            currentFov = CameraFov;
            targetFov = currentFov + fovOffset;
            targetFov = Mathf.Clamp(targetFov, rangeFovMin, rangeFovMax);

            // Example: FOV 30, offset 10, damper 5 and deltaTime 0.02 give t of 0.1 and a target
            // of 40, so the new FOV is 31 and 9 remains; the approach is exponential.
            currentFov = Mathf.Lerp(currentFov, targetFov, Time.deltaTime * damper);
            fovOffset = targetFov - currentFov;

            if (Mathf.Abs(fovOffset) < 0.1f)
            {
                fovOffset = 0;
                currentFov = targetFov;
            }
            CameraFov = currentFov;
        }


    }

    public void OnPinch(PinchGesture gesture)
    {
        // Replaces the pending offset rather than adding to it. With speedZoom 30, a delta of 0.5
        // gives an offset of -30; a positive delta narrows the view.
        fovOffset = speedZoom * 2 * -gesture.Delta.Centimeters();
    }

    public void DoReset()
    {
        if (m_Camera != null)
        {
            CameraFov = BaseFov;
            fovOffset = 0;
        }
    }




}

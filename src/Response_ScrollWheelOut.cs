/*
 * Sends a notice once enough negative wheel-axis scroll builds up while the camera is already at
 * its widest field of view. FovControl, CameraControl and Camera must sit on this object.
 */
using UnityEngine;

public class Response_ScrollWheelOut : SourecResponse
{
    private FovControl fovControl;
    private CameraControl cameraControl;
    private Camera camera;

    private float addScrollVal = 0;
    private float idleTime = 0f;

    public float limit = 1.0f;
    public float clearTime = 2.0f;

    void Start()
    {
        fovControl = this.GetComponent<FovControl>();
        cameraControl = this.GetComponent<CameraControl>();
        camera = this.GetComponent<Camera>();
    }

    void Update()
    {
        float value = -Input.GetAxis("Mouse ScrollWheel");

        if (value > 0)
        {
            if (fovControl.enabled && cameraControl.enabled)
            {
                // Scroll counts only within 0.1 of rangeFovMax or wider, and any narrower scroll
                // clears the total. With limit 1.0, inputs of 0.4 reach 1.2 on the third and fire.
                if (camera.fieldOfView - fovControl.rangeFovMax > -0.1f)
                {
                    addScrollVal += value;
                    idleTime = 0;
                }
                else
                {
                    addScrollVal = 0;
                }

                if (addScrollVal > limit)
                {
                    SendNotice();
                    addScrollVal = 0;
                }

            }
        }
        else  if (value == 0 && idleTime < clearTime)
        {
            idleTime += Time.deltaTime;
            if(idleTime >= clearTime)
            {
                addScrollVal = 0;
            }
        }

    }
}

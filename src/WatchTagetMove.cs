/*
 * Orbits the camera around the watched target. Dragging inside the viewport in action mode 1 adds
 * yaw and pitch to a pending offset. Each DoUpdata frame eases part of that offset in, clamps the
 * pitch, and places the camera distance units behind the target along its forward axis. DoReset
 * derives the orbit distance and aims the camera at the target, and an optional CameraDetection
 * component runs a ground test each frame.
 */
using UnityEngine;
using System;

//    观察目标物点相机位于目标物轨道球移动
public class WatchTagetMove : MonoBehaviour, ICcModel, IWatchTaget
{
    /// <summary>
    /// Sets how quickly the pending angle is eased in; the Lerp in DoUpdata uses damper ×
    /// deltaTime.
    /// </summary>
    [SerializeField, Range(0, 10)] float damper = 5f;
    [SerializeField] public float distance = 1f;
    [SerializeField] float roateSpeed = 10f;
    [SerializeField] float dragSpeed = 0.08f;

    Vector2 offsetAngle = Vector3.zero;
    Vector2 currentAngle = Vector2.zero;
    Vector2 targetAngle = Vector2.zero;
    Vector3 targetPos = Vector3.zero;

    public float minAngleX = -20f;
    public float maxAngleX = 90f;

    public Vector3 targetBia_ = Vector3.zero;
    public System.Func<bool> isRouting;
    public System.Func<float> mouseDX;
    public System.Func<float> mouseDY;

    [HideInInspector] private Camera _camera;
    /// <summary>
    /// Looked up on first use and cached.
    /// </summary>
    new public Camera camera
    {
        get
        {
            if (_camera == null)
            {
                _camera = gameObject.GetComponent<Camera>();
            }
            return _camera;
        }
    }

    public int updataOrder = 0;
    public Transform watchTaget;
    Vector3 TagetPos
    {
        get
        {
            return watchTaget.position;
        }
    }

    float speedX
    {
        get
        {
            return roateSpeed;
        }
    }

    float speedY
    {
        get
        {
            return roateSpeed;
        }
    }

    private bool mouseDownInside = false;
    public System.Action cameraGround;

    public bool IsLockY { get; set; }
    public float CustomDistance { get; set; }
    private bool updataPosFlag = false;
    private Vector3 finalCamPos;
    private Quaternion finalCamRotation;
    private float _cameraHeight;
    private float _cameraWidth;
    private float multiTouchPassedTime;
    private FovControl zoomCtrl_;

    private void CheckInit()
    {
        if (zoomCtrl_ == null)
        {
            zoomCtrl_ = gameObject.GetComponent<FovControl>();
        }

        if (isRouting == null)
        {
            isRouting = () =>
            {
                // Rotation is allowed only in action mode 1, or when no knowledge manager exists.
                if (CKnowledgeManager.instance != null && CKnowledgeManager.instance.ckCameraActionType != 1)
                {
                    return false;
                }

                //缩放时禁止触发
                if (zoomCtrl_ != null && zoomCtrl_.Busy)
                {
                    return false;
                }

                if (Input.touchCount > 1)
                {
                    // A multi-touch gesture blocks rotation and stamps the time, so the check
                    // below keeps rotation blocked for one second after the fingers lift.
                    multiTouchPassedTime = Time.realtimeSinceStartup;
                    return false;
                }

                if (Input.touchCount == 1)
                {
                    // A single touch over a UI element does not rotate the camera.
                    if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                    {
                        return false;
                    }
                }
                if (Time.realtimeSinceStartup - multiTouchPassedTime < 1f)
                {
                    return false;
                }

                if (Input.GetMouseButtonDown(0))
                {
                    //判断鼠标是否在视口坐标范围内，不在范围的直接跳过
                    Vector3 p = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f);
                    Vector3 vp = camera.ScreenToViewportPoint(p);
                    bool flag = false;
                    if (!(vp.x > 1) && !(vp.x < 0) && !(vp.y > 1) && !(vp.y < 0))
                    {
                        flag = true;
                    }
                    if (flag)
                    {
                        mouseDownInside = true;
                        // Resetting the previous position on the press keeps the first delta from
                        // including movement made before it.
                        mousePositionOld = Input.mousePosition;
                    }
                    else
                    {
                        mouseDownInside = false;
                    }
                }
                if (!mouseDownInside)
                {
                    return false;
                }
                // Rotation continues while the button is held, but only for presses that started
                // inside the viewport.
                return Input.GetMouseButton(0);
            };
        }

        if (mouseDX == null)
        {
            mouseDX = () =>
            {
                // Pixels moved since the last DoUpdata, divided by 20; mousePositionOld is
                // refreshed at the end of each DoUpdata.
                return (Input.mousePosition.x - mousePositionOld.x) / 20;
            };
        }

        if (mouseDY == null)
        {
            mouseDY = () =>
            {
                return (Input.mousePosition.y - mousePositionOld.y) / 20;
            };
        }
    }

    private float watchTagetLockY;
    private Vector2 mousePositionOld = Vector2.zero;

    private void Awake()
    {
        CheckInit();
    }

    private void Start()
    {
        if (CKnowledgeManager.instance != null)
        {
            CKnowledgeManager.instance.ckCameraActionType = 1;
        }

        // Start sets up detection only if the flag is already on; SetCameraObstacleDetection
        // performs the same setup later and turns the flag on.
        if (isOpenCameraDetcion)
        {
            m_CameraDetection = transform.GetComponent<CameraDetection>();
            if (m_CameraDetection == null)
            {
                m_CameraDetection = gameObject.AddComponent<CameraDetection>();
            }

            m_CameraDetection.Init(watchTaget);
        }
    }

    [Header("是否开启相机障碍检测")]
    public bool isOpenCameraDetcion;

    private CameraDetection m_CameraDetection;

    public void SetCameraObstacleDetection()
    {
        isOpenCameraDetcion = true;
        m_CameraDetection = transform.GetComponent<CameraDetection>();
        if (m_CameraDetection == null)
        {
            m_CameraDetection = gameObject.AddComponent<CameraDetection>();
        }
        m_CameraDetection.Init(watchTaget);
    }

    public int UpdataOrder()
    {
        return updataOrder;
    }

    public void DoUpdata()
    {
        if (watchTaget == null)
        {
            return;
        }
        if (isRouting())
        {
            // Example: a 40-pixel horizontal move gives 40 / 20 × 10 = 20 degrees of pending yaw.
            // Vertical movement is subtracted, so dragging upward decreases the x angle.
            offsetAngle.y += mouseDX() * speedX;
            offsetAngle.x -= mouseDY() * speedY;
        }

        var cameraTrans = camera.transform;

        if (!offsetAngle.Equals(Vector2.zero))
        {
            currentAngle = cameraTrans.rotation.eulerAngles;
            // eulerAngles returns 0..360, so a pitch above 90 is shifted down by 360. For example,
            // 340 becomes −20, which lets the clamp to minAngleX..maxAngleX work.
            if (currentAngle.x > 90)
            {
                currentAngle.x = currentAngle.x - 360;
            }

            targetAngle = currentAngle + offsetAngle;
            // Moves damper × deltaTime of the way toward the target angle and keeps the rest
            // pending. Example: damper 5 at 0.02 s gives 0.1, so 20 pending degrees applies 2 and
            // leaves 18.
            currentAngle = Vector2.Lerp(currentAngle, targetAngle, damper * Time.deltaTime);
            offsetAngle = targetAngle - currentAngle;
            // A leftover under one degree is dropped so the easing ends.
            if (Vector2.Distance(Vector2.zero, offsetAngle) < 1)
            {
                offsetAngle = Vector2.zero;
            }
            currentAngle.x = Mathf.Clamp(currentAngle.x, minAngleX, maxAngleX);
            camera.transform.rotation = Quaternion.Euler(currentAngle);
            updataPosFlag = true;
        }

        if (updataPosFlag = true)
        {
            // With IsLockY and a zero bias, the camera height uses the target Y recorded in
            // SetWatchTagetObject instead of the target's current Y.
            if (IsLockY && targetBia_.sqrMagnitude == 0)
            {
                Vector3 temp = watchTaget.position + targetBia_;
                cameraTrans.position = new Vector3(temp.x, watchTagetLockY, temp.z) - cameraTrans.forward * distance;
            }
            else
            {
                // The camera sits distance units back along its own forward axis from the biased
                // target point, so it faces that point.
                cameraTrans.position = watchTaget.position + targetBia_ - cameraTrans.forward * distance;
            }
        }

        // The ground test runs only in mode 1, with detection enabled and a component present.
        if (CKnowledgeManager.instance != null && CKnowledgeManager.instance.ckCameraActionType == 1 && isOpenCameraDetcion && m_CameraDetection != null)
        {
            m_CameraDetection.GroundTest(distance);
        }

        mousePositionOld = Input.mousePosition;
    }

    public void DoReset()
    {
        if (watchTaget != null)
        {
            // A CustomDistance of zero keeps the current camera-to-target distance.
            if (CustomDistance == 0)
            {
                distance = Vector3.Distance(camera.transform.position, watchTaget.position);
            }
            else
            {
                distance = CustomDistance;
            }
            // Aiming at the biased point gives DoUpdata a starting rotation that looks at the
            // orbit centre.
            camera.transform.LookAt(watchTaget.position + targetBia_);
        }
    }

    public void DoFinish()
    {
        finalCamPos = camera.transform.position;
        finalCamRotation = camera.transform.rotation;
    }

    public void SetWatchTagetObject(Vector3 targetBia, params GameObject[] gos)
    {
        // Null or empty arrays are ignored, and only the first object becomes the target.
        if (gos == null)
        {
            return;
        }

        if (gos.Length < 1)
        {
            return;
        }
        watchTaget = gos[0].transform;
        // Records the target height that is used when IsLockY is set.
        watchTagetLockY = watchTaget.position.y;
        targetBia_ = targetBia;
    }
}

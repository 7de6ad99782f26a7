/*
 * Drags a world object with the mouse through theModleCamera and lets it coast after release.
 * Dragging is along x only, or along x and y, depending on dragX and dragY. OnMouseDown records
 * the object's screen depth and grab offset and disables CameraControl. OnMouseDrag moves the
 * object to the mouse's world point plus that offset and stores each step as _velocity. OnMouseUp
 * turns on inertia and re-enables the camera, and Update then keeps applying the shrinking step
 * and clamps the position to the bound transforms. Physics_Optics.isDrag is true during a drag and
 * false after release.
 */
using UnityEngine;

public class Physics_ObjectDragAndDrop : MonoBehaviour
{
    private Vector3 _screenPoint;
    private Vector3 _offset;
    private Vector3 _curScreenPoint;
    private Vector3 _curPosition;
    private Vector3 _velocity;
    private bool _underInertia;
    float _time; 
    public float SmoothTime;
    private float minX;
    private float maxX;
    /// <summary>
    /// 拖拽物体摄像机
    /// </summary>
    public Camera theModleCamera;
    public Transform minXObj;
    public Transform maxXObj;
    public Transform minYObj;
    public Transform maxYObj;
    public bool dragX;
    public bool dragY;
    public bool dragZ;
    private void Update()
    {

        // Inertia adds the last drag step again each frame, and Lerp toward zero with t = _time
        // shrinks it faster as time grows: at _time 0 the step is kept, at 0.5 it is halved, and
        // from 1 on Lerp clamps t so it becomes zero. Once _time passes SmoothTime or inertia is
        // off, the timer resets.
        if (_underInertia && _time <= SmoothTime)
        {
            transform.position += _velocity;
            _velocity = Vector3.Lerp(_velocity, Vector3.zero, _time);
            _time += Time.smoothDeltaTime;
        }
        else
        {
            _underInertia = false;
            _time = 0;
        }

        // Clamping runs every frame after inertia, so neither dragging nor coasting can carry the
        // object past minXObj/maxXObj, or past minYObj/maxYObj when dragY is on.
        if(dragX && !dragY)
        {
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, minXObj.position.x, maxXObj.position.x), transform.position.y, Mathf.Clamp(transform.position.x, 0f, 0.003f)); ;
        }
        if(dragX && dragY)
        {
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, minXObj.position.x, maxXObj.position.x),
                Mathf.Clamp(transform.position.y, minYObj.position.y, maxYObj.position.y), 
                Mathf.Clamp(transform.position.x, 0f, 0.003f)); ;

        }
        
        
    }

    //当在游戏物体上按下鼠标左键时，执行的操作
    void OnMouseDown()
    {
        //获得当前物体在屏幕坐标的位置
        _screenPoint = theModleCamera.WorldToScreenPoint(gameObject.transform.position);

        /*
         * 通过屏幕坐标系的x=Input.mousePosition.x  y=screenPoint.y  z=screenPoint.z  构建三维坐标Vector3(x, y, z)
         * 通过theModleCamera.ScreenToWorldPoint()将这个三维坐标从屏幕坐标系转换到世界坐标系
         * 通过物体减去你的  算出你自己和物体的差值
        */
        if (dragX && !dragY) {
            // The grab offset is recomputed for horizontal-only dragging and for dragging on both axes.
            _offset = gameObject.transform.position - theModleCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, _screenPoint.y, _screenPoint.z));        
        }
        if (dragX && dragY) {
            _offset = gameObject.transform.position - theModleCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z));
        }
        

        //关闭相机视角移动
        _underInertia = false;
        // The camera is stopped from orbiting while the object is held; OnMouseUp enables it
        // again.
        theModleCamera.GetComponent<CameraControl>().enabled = false;
    }

    //当鼠标按住物体移动时，执行的操作
    void OnMouseDrag()
    {

        Physics_Optics.isDrag = true;
        // The previous drag position is kept so that _velocity becomes the displacement since the
        // last drag event.
        var tempPoint = _curPosition; 
        //获得屏幕坐标系的物体，这里获取的_curScreenPoint只是一个中间值  
        if(dragX && !dragY) {
            // For horizontal-only dragging, mouse x is combined with the screen y and depth
            // captured in OnMouseDown, so the object stays on its original screen row.
            _curScreenPoint = new Vector3(Input.mousePosition.x, _screenPoint.y, _screenPoint.z);
        }
        
        
        if(dragX && dragY) {
            _curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z);
        }
        
        //将屏幕坐标系的物体转换到世界坐标系  
        _curPosition = theModleCamera.ScreenToWorldPoint(_curScreenPoint) + _offset;
        // This last step is what Update reapplies as inertia after release.
        _velocity = _curPosition - tempPoint;
        //将这个世界坐标系的物体付给这个物体  
        transform.position = _curPosition;

    }

    //当鼠标松开左键时，执行的操作
    void OnMouseUp()
    {
        // Setting this lets Update keep moving the object by the last drag step.
        _underInertia = true;
        Physics_Optics.isDrag = false;
        theModleCamera.GetComponent<CameraControl>().enabled = true;
    }
}

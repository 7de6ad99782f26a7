/*
 * Moves this object to the mouse's world position while the pointer is inside a screen rectangle,
 * and back to initPos whenever it leaves.
 */
using UnityEngine;

public class MagnifierScript : MonoBehaviour {

    [SerializeField]
    private Camera mainCamera;
    private Vector3 mPos;
    /// <summary>
    /// Screen bounds in pixels, read as x = left, y = right, z = bottom, w = top; with the defaults
    /// a pointer at (500, 300) is inside, while one at (150, 300) sends the object home.
    /// </summary>
    [SerializeField] //显示放大镜的区域
    private Vector4 rectArea = new Vector4(200, 1000, -100, 1000);
    [SerializeField]
    private Vector3 initPos = Vector3.zero;

    void Start()
    {
        if (null == mainCamera)
        {
            mainCamera = Camera.main;
        }
        transform.position = initPos;
    }

    // Update is called once per frame
    void Update () {
        mPos = Input.mousePosition;
        Vector3 tmpVector3 = getWorldPosition(Input.mousePosition);
        if (mPos.x < rectArea.y && mPos.x > rectArea.x &&
                      mPos.y > rectArea.z && mPos.y < rectArea.w)
        {
            transform.position = tmpVector3;
        }
        else
        {
            //对应做的极端处理几种可能会出现异常的情况
            transform.position = initPos;
        }
    }

    private Vector3 getWorldPosition(Vector3 screenPos)
    {
        if (null == mainCamera)
        {
            Debug.LogError("未找到主相机，请赋值！");
        }
        screenPos = mainCamera.ScreenToWorldPoint(screenPos);
        screenPos.z = 17f; //根据相机Z轴坐标定位放大镜Z轴坐标
        return screenPos;
    }
}

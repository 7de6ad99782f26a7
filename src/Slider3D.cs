/*
 * Rotates the object while the left mouse button is held: horizontal drags turn it around Y,
 * vertical drags tilt it, and after release pitch and roll ease back to level.
 */
using UnityEngine;

public class Slider3D : MonoBehaviour
{
    bool isPress;//是否拖尾
    Vector3 startPos;//启始位置
    Vector3 endPos;//结束位置
    public float dis;//判断距离
    Vector2 curVertorY;
    Vector3 curVertorZ;

    Vector2 offset;
    
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isPress = true;

        }
        if (Input.GetMouseButtonUp(0))
        {
            isPress = false;
        }
        //记录当前移动位置
        startPos = Input.mousePosition;
        if (isPress)
        {
            // startPos is this frame's pointer and endPos is last frame's, so offset is the
            // negative of this frame's movement; e.g. a 20 px move right gives offset.x = -20,
            // which must exceed dis to count.
            offset = (endPos - startPos);
            //当前X轴方向移动大于移动Y轴方向
            if (Mathf.Abs(offset.y) < Mathf.Abs(offset.x) && Mathf.Abs(offset.x) > dis)
            {
                transform.Rotate(Vector2.up * Time.deltaTime * offset.x * 10);
            }
            if (Mathf.Abs(offset.y) > Mathf.Abs(offset.x) && Mathf.Abs(offset.y) > dis)
            {
                curVertorY = Vector2.right * Time.deltaTime * offset.y * 10;
                curVertorZ = Vector3.forward * Time.deltaTime * offset.y * 10;
                // The yaw, mapped to -180..180, picks the tilt axis and sign, so vertical drags
                // tilt around X or Z depending on which way the object faces.
                float curYAngle = GetRotaAngles(transform.localRotation.eulerAngles.y);
                if (curYAngle >= -45 && curYAngle < 45)
                {
                    transform.Rotate(-curVertorY);
                }
                else if (curYAngle >= 45 && curYAngle < 135)
                {
                    transform.Rotate(-curVertorZ);
                }
                else if ((curYAngle >= 135 && curYAngle <= 180) || (curYAngle >= -180 && curYAngle < -135))
                {
                    transform.Rotate(curVertorY);
                }
                else if (curYAngle >= -135 && curYAngle <= -45)
                {
                    transform.Rotate(curVertorZ);
                }
            }
        }
        else if (transform.localRotation.eulerAngles.x != 0 || transform.localRotation.eulerAngles.z != 0)
        {
            // Slerps 10% per frame toward a rotation that keeps only the current yaw.
            Quaternion frontQua = Quaternion.Euler(new Vector3(0, transform.localRotation.eulerAngles.y, 0));
            var nowQua = Quaternion.Slerp(transform.localRotation, frontQua, 0.1f);
            //改变物体当前旋转
            transform.localRotation = nowQua;
        }
        //记录当前移动位置
        endPos = Input.mousePosition;
    }

    float GetRotaAngles(float eulerAngles)
    {
        // Maps 180..360 to -180..0; e.g. 270 becomes -90 and 180 becomes -180.
        if (eulerAngles >= 180 && eulerAngles <= 360)
        {
            return eulerAngles - 360;
        }
        return eulerAngles;
    }
}

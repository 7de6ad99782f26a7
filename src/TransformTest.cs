/*
 * Rotates a child in world or self space on the A and B keys, and each frame orbits it around a
 * parent.
 */
using UnityEngine;

public class TransformTest : MonoBehaviour
{
    public Transform PanrentTransform;
    public Transform ChildTransform;

    Vector3 point;

    void Start()
    {
      
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.A))
        {
            ChildTransform.Rotate(new Vector3(0, 30, 0), Space.World);

            Debug.LogError("空间坐标---" + ChildTransform.position);
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            ChildTransform.Rotate(new Vector3(0, 30, 0), Space.Self);

            Debug.LogError("局部坐标---" + ChildTransform.localPosition);


            ChildTransform.TransformDirection(PanrentTransform.position);
        }

        point = ChildTransform.position - PanrentTransform.position; //child到parent的距离
        // Turns the offset by 30 degrees per second about Y, e.g. 0.5 degrees per frame at 60 fps.
        // The offset is measured in world space but written as localPosition; the two agree when
        // PanrentTransform is ChildTransform's parent and has no rotation or scale.
        ChildTransform.localPosition = Quaternion.Euler(0, 30 * Time.deltaTime, 0) * point;  //绕Y轴旋转30度  然后乘以  child到parent的距离之后的 值赋给了child的position
    }
}

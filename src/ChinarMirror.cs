/*
 * Keeps a reflection camera mirrored across a plane, in edit mode as well as play mode. Each
 * frame, the main camera's position is taken into the plane's local space, its local y is negated,
 * and the result goes back to world space. A camera 3 units above the plane is placed 3 units
 * below it. Only the position is mirrored.
 */
using UnityEngine;

// 反射相机脚本
[ExecuteInEditMode]
public class ChinarMirror : MonoBehaviour
{
    public GameObject mirrorPlane;
    public Camera mainCamera;
    private Camera mirrorCamera;
    // Use this for initialization
    void Start()
    {
        mirrorCamera = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if (null == mirrorPlane || null == mirrorCamera || null == mainCamera)
            return;

        Vector3 pos = mirrorPlane.transform.InverseTransformPoint(mainCamera.transform.position);

        pos.y = -pos.y;

        mirrorCamera.transform.position = mirrorPlane.transform.TransformPoint(pos);
    }
}

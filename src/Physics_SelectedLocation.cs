/*
 * Marks a drop target, named A, B or C, for the ammeter image. When the mouse enters, it projects
 * its position to the screen and passes it to the image's Physics_UIDragAndDrop as endX/endY, and
 * sets isShow. If the image becomes inactive while isShow is set, it hides theStep[0] and shows
 * this target's step. It then deactivates its own parent.
 */
using UnityEngine;


public class Physics_SelectedLocation : MonoBehaviour
{
    /// <summary>
    /// 电流表图片
    /// </summary>
    private GameObject dianliuBiao_Image;
    /// <summary>
    /// 摄像机
    /// </summary>
    private GameObject theCamera;
    /// <summary>
    /// 位置
    /// </summary>
    private Vector3 ap;
    /// <summary>
    /// 显示原物体,第二物体
    /// </summary>
    public GameObject[] theStep;
    private bool isShow;

    // Start is called before the first frame update
    void Start()
    {
        // Both objects are looked up by name once, so they must exist and be active when Start
        // runs.
        dianliuBiao_Image = GameObject.Find("DianLiuBiao_Image");
        theCamera = GameObject.Find("CameraModel");
        // An initial target screen point is taken from the camera pose at Start.
        ap = theCamera.GetComponent<Camera>().WorldToScreenPoint(transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        if(isShow)
        {
            // A shows theStep[1], B shows theStep[2] and C shows theStep[3], so theStep needs at
            // least four entries.
            if (name == "A" && !dianliuBiao_Image.activeInHierarchy)
            {
                theStep[0].gameObject.SetActive(false);
                theStep[1].gameObject.SetActive(true);
                Debug.Log("A");
                // Deactivating the parent also stops this Update, so the step change happens once.
                transform.parent.gameObject.SetActive(false);
                isShow = false;
            }
            if (name == "B" && !dianliuBiao_Image.activeInHierarchy)
            {
                theStep[0].gameObject.SetActive(false);
                theStep[2].gameObject.SetActive(true);
                Debug.Log("B");
                transform.parent.gameObject.SetActive(false);
                isShow = false;
            }
            if (name == "C" && !dianliuBiao_Image.activeInHierarchy)
            {
                theStep[0].gameObject.SetActive(false);
                theStep[3].gameObject.SetActive(true);
                Debug.Log("C");
                transform.parent.gameObject.SetActive(false);
                isShow = false;
            }
        }

        if(transform.gameObject.activeInHierarchy)
        {
            // Looked up by name every frame, so an object named "Lable" must exist while this one
            // is active.
            GameObject.Find("Lable").transform.GetComponent<UnityEngine.UI.Text>().text = "尝试拖拽电流表并将其安装在相应位置";
        }
    }

    private void OnMouseEnter()
    {
        // The target point is recomputed on hover so it matches the camera's current pose rather
        // than the one at Start.
        ap = theCamera.GetComponent<Camera>().WorldToScreenPoint(transform.position);
        dianliuBiao_Image.GetComponent<Physics_UIDragAndDrop>().endX = ap.x;
        dianliuBiao_Image.GetComponent<Physics_UIDragAndDrop>().endY = ap.y;
        isShow = true;
    }

    private void OnMouseExit()
    {
        // Leaving clears isShow, so the image's deactivation counts only while the pointer is over
        // this target.
        isShow = false;
    }
}

/*
 * Runs three optics-lab simulations in FixedUpdate: convex lens, pinhole and plane mirror. Each
 * runs only while a scene object with its name exists. The convex lens pass compares
 * candle-to-lens and lens-to-screen x distances with tolerance bands to choose which image object
 * shows and how large. The pinhole pass scales the screen image by object size times image
 * distance over object distance and shifts its height while the shared static isDrag is true. The
 * plane-mirror pass uses two timers to hide the props and then show data panels. LateUpdate stores
 * this step's value so the next pinhole pass can compare against it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 光学拖拽
/// </summary>
public class Physics_Optics : MonoBehaviour
{
    public Transform lazhu;
    public Transform tutoujing;
    public Transform guangpin;
    public Transform guangPingHuo;
    public Transform xuxiangHuo;
    public Transform linePoints;
    public Transform zhuoziY;
    /// <summary>
    /// 平面镜物体隐现
    /// </summary>
    public GameObject[] planeMirrorImage;
    /// <summary>
    /// 平面镜数据面板物体隐现
    /// </summary>
    public GameObject[] planeMirrorImageData;
    private float lazhuX;
    private float lazhuY;
    private float lazhuY2;
    private float guangpinX;
    private float tutoujingX;
    private float wuJu;
    private float wuJu2;
    private float xiangJu;
    /// <summary>
    /// Makes the plane-mirror step label be written once per run, until InitPlaneMirror clears it.
    /// </summary>
    private bool isToggle;
    /// <summary>
    /// t1 and t2 accumulate seconds for the plane-mirror steps; InitPlaneMirror zeroes them.
    /// </summary>
    private float t1;
    private float t2;

    void Start()
    {
        t1 = 0;
        t2 = 0;
    }

    void Update()
    {
        Debug.Log(t1 + "/////" + t2);
    }

    private void FixedUpdate()
    {
        ConvexIensImaging();
        PinholeImaging();
        PlaneMirrorImaging();
    }

    /// <summary>
    /// 解决小孔成像物体大小反弹
    /// </summary>
    private void LateUpdate()
    {
        if(GameObject.Find("凸透镜成像") != null)
            wuJu2 = lazhuX - tutoujingX;
        // wuJu2 holds the candle height written by PinholeImaging, so in the next pinhole pass
        // lazhuY2 is the previous height and lazhuY the new one.
        if(GameObject.Find("小孔成像") != null)
            lazhuY2 = wuJu2;
    }

    /// <summary>
    /// 凸透镜成像
    /// </summary>
    public void ConvexIensImaging()
    {
        if (GameObject.Find("凸透镜成像") == null) return;
        // Reference object and image distances; each band below is a multiple of these with a
        // tolerance.
        float m_Wuju = 0.24f;
        float m_Xiangju = 0.32f;

        lazhuX = lazhu.position.x;
        guangpinX = guangpin.position.x;
        tutoujingX = tutoujing.position.x;
        // Object distance is candle x minus lens x and image distance is lens x minus screen x, so
        // positive values need the candle at the largest x, then the lens, then the screen.
        wuJu = lazhuX - tutoujingX;
        xiangJu = tutoujingX - guangpinX;

        // At or below 0.24 both image objects are hidden. Above it the screen image is enabled,
        // though the branches below may hide it again.
        if (wuJu <= m_Wuju)
        {
            Debug.Log("光屏不成像");
            guangPingHuo.gameObject.SetActive(false);
            xuxiangHuo.gameObject.SetActive(false);
        }
        else
        {
            guangPingHuo.gameObject.SetActive(true);
        }


        // Equal-size band: object distance 0.43 to 0.53 (0.48 ± 0.05) and image distance 0.494 to
        // 0.594 (0.544 ± 0.05). The image is rotated and its scale moves halfway toward 8 each
        // fixed step.
        if (wuJu > 2 * m_Wuju - 0.05f && wuJu < 2 * m_Wuju + 0.05f &&
            xiangJu > 1.7 * m_Xiangju - 0.05f && xiangJu < 1.7 * m_Xiangju + 0.05f)
        {
            xuxiangHuo.gameObject.SetActive(false);
            Debug.Log("等大倒立实像");
            guangPingHuo.localRotation = Quaternion.Euler(0, 270, 90);
            guangPingHuo.localScale = Vector3.Lerp(guangPingHuo.localScale, new Vector3(8, 8, 8), 0.5f);
        }
        else if (lazhuX - tutoujingX > 2.9f * m_Wuju && lazhuX - tutoujingX < 3.1f * m_Wuju &&
            tutoujingX - guangpinX > 1.3 * m_Xiangju && tutoujingX - guangpinX < 1.4 * m_Xiangju)
        {
            xuxiangHuo.gameObject.SetActive(false);
            Debug.Log("缩小倒立实像");
            guangPingHuo.localScale = Vector3.Lerp(guangPingHuo.localScale, new Vector3(5, 5, 5), 0.5f);
        }
        else if (lazhuX - tutoujingX > 1.4 * m_Wuju && lazhuX - tutoujingX < 1.6 * m_Wuju &&
            tutoujingX - guangpinX > 2f * m_Xiangju && tutoujingX - guangpinX < 2.1 * m_Xiangju)
        {
            xuxiangHuo.gameObject.SetActive(false);
            Debug.Log("放大倒立实像");
            guangPingHuo.localScale = Vector3.Lerp(guangPingHuo.localScale, new Vector3(14, 14, 14), 0.3f);
        }
        else
        {
            // Outside every band the screen image is hidden and the virtual image object is shown
            // instead.
            guangPingHuo.gameObject.SetActive(false);
            xuxiangHuo.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 小孔成像
    /// </summary>
    public void PinholeImaging()
    {
        if (GameObject.Find("小孔成像") == null) return;
        float m_Wuju = 0f;
        float m_Bilie = 0f;
        lazhuX = lazhu.position.x;
        // Here wuJu2 is the candle's height above the table; LateUpdate later copies it to
        // lazhuY2.
        wuJu2 = lazhu.position.y - zhuoziY.position.y;
        lazhuY = wuJu2;
        guangpinX = guangpin.position.x;
        tutoujingX = tutoujing.position.x;
        wuJu = lazhuX - tutoujingX;
        xiangJu = tutoujingX - guangpinX;
        m_Wuju = xuxiangHuo.transform.localScale.x;
        // Image size is object size × image distance ÷ object distance; for example, scale 10,
        // image distance 0.2 and object distance 0.4 give 5. The result is clamped to 0 to 37, so
        // a negative distance yields 0.
        m_Bilie = m_Wuju * xiangJu / wuJu;

        guangPingHuo.transform.localScale = new Vector3(Mathf.Clamp(m_Bilie, 0f, 37f), Mathf.Clamp(m_Bilie, 0f, 37f), Mathf.Clamp(m_Bilie, 0f, 37f));
        // The image's local y is kept within −0.015 to 0.115 before the adjustments below.
        guangPingHuo.transform.localPosition = new Vector3(
            guangPingHuo.transform.localPosition.x, 
            Mathf.Clamp(guangPingHuo.transform.localPosition.y, -0.015f, 0.115f), 
            guangPingHuo.transform.localPosition.z);


        // During a drag, a candle that dropped by more than 0.001 since the last step raises the
        // image by 0.005, and one that rose lowers it. This moves the inverted image opposite to
        // the candle.
        if(lazhuY2 - lazhuY > 0.001f && isDrag)
        {
            Debug.Log("变大");
            guangPingHuo.transform.localPosition += new Vector3(0f, 0.005f, 0f);
        }
        if (lazhuY2 - lazhuY < -0.001f && isDrag)
        {
            Debug.Log("变小");
            guangPingHuo.transform.localPosition -= new Vector3(0f, 0.005f, 0f);
        }
        // When the candle height is exactly zero, the image eases halfway toward the upper limit
        // 0.115 each step.
        if(lazhuY == 0)
        {
            guangPingHuo.transform.localPosition = Vector3.Lerp(guangPingHuo.transform.localPosition, new Vector3(guangPingHuo.transform.localPosition.x, 0.115f, guangPingHuo.transform.localPosition.z), 0.5f);
        }
        if(isDrag)
        {
            // The guide lines are hidden as soon as a drag happens.
            linePoints.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 平面镜成像
    /// </summary>
    public void PlaneMirrorImaging()
    {
        if (GameObject.Find("平面镜成像") == null) return;
        // Runs only while the display object exists and at least one image object is assigned.
        if (GameObject.Find("pingmianjing-zhanshi") != null && planeMirrorImage.Length > 0)
        {
            if(!isToggle)
            {
                GameObject.Find("Lable-Zhanshi").GetComponent<Text>().text = "第十步：移走玻璃板、三角尺、蜡烛";
                isToggle = true;
            }
            t1 += Time.deltaTime;
            // Every 3 seconds t1 wraps and the image objects are hidden.
            if (t1 >= 3f)
            {
                MovePlaneMirror();
                t1 = 0f;
            }

            t2 += Time.deltaTime;
            // Every 6 seconds the label switches to the measuring instruction and the data panels
            // are shown.
            if(t2 >= 6f)
            {
                GameObject.Find("Lable-Zhanshi").GetComponent<Text>().text = "量取各点到镜面的距离（估读），并验证像与物体的连线与镜面是否垂直";
                ShowPlaneMirrorData();
                t2 = 0f;
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// 移走平面镜
    /// </summary>
    public void MovePlaneMirror()
    {
        foreach(GameObject go in planeMirrorImage)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// 显示平面镜数据
    /// </summary>
    public void ShowPlaneMirrorData()
    {
        foreach(GameObject go in planeMirrorImageData)
        {
            go.SetActive(true);
        }
    }

    /// <summary>
    /// 初始化平面镜
    /// </summary>
    public void InitPlaneMirror()
    {
        // Restores timers, label flag and initial visibility so the plane-mirror sequence can run
        // again from the start.
        t1 = 0;
        t2 = 0;
        isToggle = false;
        foreach(GameObject go in planeMirrorImage)
        {
            go.SetActive(true);
        }
        foreach(GameObject go in planeMirrorImageData)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Shared by all instances; Physics_ObjectDragAndDrop sets it during a drag and PinholeImaging
    /// reads it.
    /// </summary>
    public static bool isDrag = false;
}

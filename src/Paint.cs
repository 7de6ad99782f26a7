/*
 * Lets the user draw freehand strokes with the left mouse button. Each stroke is its own
 * LineRenderer child object kept in LineGameObject, so the newest can be undone (by button or
 * right click) or all cleared. Colour and width come from toggles and apply to strokes started
 * afterwards. Drawing is suppressed while the pointer is over the objects in m_UITarget. While
 * this object exists, scaled game time is stopped; the close button restores it and destroys the
 * whole object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Paint : MonoBehaviour
{
    public Material lineMaterial;
    /// <summary>
    /// Number of points in the current stroke; also one more than the last written position index.
    /// </summary>
    private int indexPos = 0;
    private Vector3 lastPos;
    private LineRenderer lineRenderer;
    public List<GameObject> LineGameObject = new List<GameObject>();
    public Color paintColor = Color.red;
    public float paintSize = 0.1f;
    public Button m_btnOpenPaint;
    public Button m_btnClosePaint;
    public Button m_btnReturn;
    public Button m_btnClear;
    public Button m_btnClose;
    public GameObject m_Penwidget;  //画笔容器
    public List<Toggle> m_ColorToggle = new List<Toggle>();//颜色toggle选中
    public List<Toggle> m_SizeToggle = new List<Toggle>();//画笔大小toggle选中
    public List<GameObject> m_UITarget = new List<GameObject>();//按钮事件
    /// <summary>
    /// True while the pointer is over one of m_UITarget; set by the enter and exit callbacks
    /// attached in SetUITypeEvent.
    /// </summary>
    bool m_isEnterButton = false;
    void Start()
    {
        if (null != m_btnOpenPaint)
        {
            m_btnOpenPaint.onClick.AddListener(() =>
            {
                if (null != m_Penwidget)
                    m_Penwidget.SetActive(true);
                m_btnOpenPaint.gameObject.SetActive(false);
                m_btnClosePaint.gameObject.SetActive(true);
            });
        }
        if (null != m_btnClosePaint)
        {
            m_btnClosePaint.onClick.AddListener(() =>
            {
                if (null != m_Penwidget)
                    m_Penwidget.SetActive(false);
                m_btnOpenPaint.gameObject.SetActive(true);
                m_btnClosePaint.gameObject.SetActive(false);
            });
        }

        if (null != m_btnClear)
        {
            m_btnClear.onClick.AddListener(() =>
            {
                Clear();
            });
        }

        if (null != m_btnReturn)
        {
            m_btnReturn.onClick.AddListener(() =>
            {
                ReturnStep();
            });
        }

        if (null != m_btnClose)
        {
            m_btnClose.onClick.AddListener(() =>
            {
                // Time scale is set back to 1 before destroying, since Start stopped it.
                Time.timeScale = 1;
                Destroy(this.gameObject);
            });
        }
        //设置UI按钮事件
        SetUITypeEvent();
        //判断改变画笔颜色
        ChooseColor();
        //判断改变画笔大小
        ChoosSize();
        // Stops scaled time for as long as this object exists and tells listeners the AR play
        // button should be inactive.
        Time.timeScale = 0;
        CKEventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(CKEventId.GAME_MESSAGE_OPENARPLAY_BTN_ACITVE, false);
    }
    void Update()
    {
        if (!m_isEnterButton)
        {
            // On the press frame GetMouseButton is also true, so the new stroke gets its first
            // point in that same frame. On release, a stroke with at most one point is thrown
            // away.
            if (Input.GetMouseButtonDown(0))
            {
                StartPaint();
            }

            if (Input.GetMouseButtonUp(0))
            {
                DebugLine();
            }

            if (Input.GetMouseButton(0))
            {
                Painting();
            }

            if (Input.GetMouseButtonDown(1))
            {
                ReturnStep();
            }
        }

        // While the object is scaled to zero, each frame undoes the newest stroke, removing
        // strokes one per frame until none are left.
        if (this.transform.localScale == Vector3.zero)
        {
            m_btnReturn.onClick.Invoke();
        }
    }
    //绘画返回上一步操作
    public void ReturnStep()
    {

        if (LineGameObject.Count > 0)
        {
            // Destroy takes effect at the end of the frame, but the list entry is dropped at once,
            // so the next undo reaches the previous stroke.
            Destroy(LineGameObject[LineGameObject.Count - 1]);
            LineGameObject.Remove(LineGameObject[LineGameObject.Count - 1]);
        }
    }
    //清除绘画
    public void Clear()
    {

        int lineCount = LineGameObject.Count;
        // Destroys from the last stroke back, then empties the list in one step.
        for (int i = lineCount - 1; i >= 0; i--)
        {
            Destroy(LineGameObject[i]);
        }
        LineGameObject.Clear();
    }
    //创建LineRender组件开始绘画
    public void StartPaint()
    {
        GameObject paintObj = new GameObject();
        paintObj.transform.SetParent(this.transform);
        lineRenderer = paintObj.AddComponent<LineRenderer>();
        lineRenderer.positionCount = 0;
        lineRenderer.material = lineMaterial;
        lineRenderer.startWidth = paintSize;
        lineRenderer.endWidth = paintSize;
        lineRenderer.startColor = paintColor;
        lineRenderer.endColor = paintColor;
        // High corner and cap vertex counts make joints and line ends round.
        lineRenderer.numCornerVertices = 50;
        lineRenderer.numCapVertices = 50;
        paintObj.layer = LayerMask.NameToLayer("UI"); ;
        // Resetting lastPos to zero means the first sampled point is always added unless it lies
        // exactly at the world origin.
        lastPos = Vector3.zero;
        indexPos = 0;
        LineGameObject.Add(paintObj);
    }
    //绘画
    public void Painting()
    {

        Vector3 pos = GetPaintPos();
        // A point is added only when the pointer moved; e.g. three frames at positions A, A, B
        // give two points.
        if (lastPos != pos && lineRenderer != null)
        {
            indexPos++;
            lineRenderer.positionCount = indexPos;
            lineRenderer.SetPosition(indexPos - 1, pos);
        }
        lastPos = pos;
    }
    //判断绘画出来的线是否点，需处理相应操作
    public void DebugLine()
    {
        int lineCount = LineGameObject.Count;
        if (lineCount > 0)
        {
            int linePos = LineGameObject[lineCount - 1].GetComponent<LineRenderer>().positionCount;
            // A stroke with zero or one point is a click rather than a line, and is removed.
            if (linePos <= 1)
            {
                Destroy(LineGameObject[lineCount - 1]);
                LineGameObject.Remove(LineGameObject[lineCount - 1]);
            }
        }
    }
    public Vector3 GetPaintPos()
    {
        // The screen position is placed 15 units in front of the main camera.
        return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 15));
    }
    //开启画笔颜色
    private void ChooseColor()
    {
        int count = m_ColorToggle.Count;
        for (int i = 0; i < count; i++)
        {
            Toggle target = m_ColorToggle[i];
            // Each listener captures its own toggle through target rather than through the loop
            // index.
            m_ColorToggle[i].onValueChanged.AddListener((bool isSelect) =>
            {
                if (isSelect)
                {
                    // Strokes started after this use a copy of the toggle image's material, with its
                    // colour set to the image colour.
                    lineMaterial = new Material(target.GetComponent<Image>().material);
                    paintColor = target.GetComponent<Image>().color;
                    lineMaterial.color = paintColor;
                }
            });
        }
    }
    //开启画笔大小
    private void ChoosSize()
    {
        int count = m_SizeToggle.Count;
        for (int i = 0; i < count; i++)
        {
            Toggle target = m_SizeToggle[i];
            m_SizeToggle[i].onValueChanged.AddListener((bool select) =>
            {
                if (select)
                {
                    // Toggle object names must be numbers; e.g. a toggle named 0.2 sets the width
                    // to 0.2, and any other name makes float.Parse throw.
                    paintSize = float.Parse(target.name);
                }
            });
        }
    }

    //设置按钮触发事件
    void SetUITypeEvent()
    {
        int count = m_UITarget.Count;
        for (int i = 0; i < count; i++)
        {
            // A new CButtonTypeEvent component is added to each target every time this runs.
            CButtonTypeEvent uiEvent = m_UITarget[i].gameObject.AddComponent<CButtonTypeEvent>();
            if (uiEvent != null)
            {
                uiEvent.m_EnterCallback = () =>
                {
                    m_isEnterButton = true;
                };
                uiEvent.m_ExitCallback = () =>
                {
                    m_isEnterButton = false;
                };
            }
        }
    }
}

/*
 * During Awake, fills three text panels and two slider values from the shared JSON in
 * CGameManager.strJson. Each time it is enabled, it rebuilds the text layouts and copies each
 * text's height onto its container rect. The static instance holds the first component that ran
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhyExperime : MonoBehaviour
{
    public static PhyExperime instance;
    public RectTransform m_RectExpend;
    public RectTransform m_RectKnowPoint;
    public RectTransform m_RectExperime;
    public Text m_TxtExpend;
    public Text m_TxtKnowPoint;
    public Text m_TxtExperime;

    public int m_sliderRightValue;
    public int m_sliderLeftValue;
    void Awake()
    {
        // Only the first component is stored; later ones still parse the JSON but are not
        // reachable through instance.
        if (instance == null)
        {
            instance = this;
        }
        ResolverJsonData(CGameManager.strJson);
    }
    void Start()
    {

    }
  
    void OnEnable()
    {
        // The rebuild runs first so the text rects have their current sizes when RestartLayout
        // reads them; otherwise the containers would take stale heights.
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_TxtKnowPoint.rectTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_TxtExpend.rectTransform);
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_TxtExperime.rectTransform);
        RestartLayout();
    }
   
    void ResolverJsonData(LitJson.JsonData json)
    {
        LitJson.JsonData pgbgInfo = json["Base"];
        // The JSON stores line breaks as the two characters backslash and n; Replace turns them
        // into real newlines.
        string expendText = pgbgInfo["PhySicsExpendTextInfo"][0]["PhyExpendText"].ToString().Replace("\\n", "\n");
        string KnowpointText= pgbgInfo["PhySicsKnowPointTextInfo"][0]["KnowPointText"].ToString().Replace("\\n", "\n");
        string experimenText = pgbgInfo["PhySicsExperimeTextInfo"][0]["ExperimeText"].ToString().Replace("\\n", "\n");

        m_TxtExpend.text = expendText;
        m_TxtKnowPoint.text = KnowpointText;
        m_TxtExperime.text = experimenText;

        // int.Parse throws a FormatException if the Right or Left value is not an integer string.
        m_sliderRightValue = int.Parse(pgbgInfo["PhySicsSlider"][0]["Right"].ToString());
        m_sliderLeftValue = int.Parse(pgbgInfo["PhySicsSlider"][0]["Left"].ToString());
    }

    /// <summary>
    /// Only the height is copied from each text; each container keeps its own width.
    /// </summary>
    public void RestartLayout()
    {
       Debug.LogError( m_TxtKnowPoint.GetComponent<RectTransform>().rect.height+"  "+m_TxtExpend.GetComponent<RectTransform>().rect.height + "  " + m_TxtExperime.GetComponent<RectTransform>().rect.height);
        m_RectKnowPoint.sizeDelta = new Vector2(m_RectKnowPoint.sizeDelta.x, m_TxtKnowPoint.GetComponent<RectTransform>().sizeDelta.y);
        m_RectExpend.sizeDelta = new Vector2(m_RectExpend.sizeDelta.x, m_TxtExpend.GetComponent<RectTransform>().sizeDelta.y);
        m_RectExperime.sizeDelta = new Vector2(m_RectExperime.sizeDelta.x, m_TxtExperime.GetComponent<RectTransform>().sizeDelta.y);
    }
}

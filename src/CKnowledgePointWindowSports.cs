/*
 * The sports knowledge point's window (ComplexLevel "2"): it shows the whole movement's text
 * (the point's "allanim") and a slider that follows the movement's animation on the point's
 * model. Pressing or dragging the slider (AnimSlider) holds the animation; dragging moves it to
 * the slider's place; letting go plays it on at its speed. NavWidgetSports is its navigation part.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class CKnowledgePointWindowSports : MonoBehaviour
{
    public Slider m_Slider;
    public Text m_Text;
    public NavWidgetSports navWidgetSports;

    /// <summary>
    /// Stays null when the point's JSON has no "allanim"; Update then does nothing and the release
    /// handlers fall back to speed 1.
    /// </summary>
    private AllAnimData m_AllAnimData;
    private Animation m_Animation;
    /// <summary>
    /// True while the slider is held, so that Update does not overwrite the value the user is
    /// setting.
    /// </summary>
    private bool m_isDrag;

    void Start()
    {
        JsonData json = CKnowledgeManager.instance.m_KnowledgeJson;
        // The key is tested before it is indexed, so a point without a whole-movement entry just
        // leaves the window idle.
        if (json == null || !((System.Collections.IDictionary)json).Contains("allanim"))
        {
            return;
        }
        JsonData allanim = json["allanim"];
        m_AllAnimData = new AllAnimData();
        m_AllAnimData.allAnim = allanim["allAnim"].ToString();
        m_AllAnimData.allTextStr = allanim["allTextStr"].ToString();
        m_AllAnimData.allAudioId = int.Parse(allanim["allAudioId"].ToString());
        m_AllAnimData.allCameraId = int.Parse(allanim["allCameraId"].ToString());
        m_AllAnimData.allAnimSpeed = float.Parse(allanim["allAnimSpeed"].ToString());
        m_Text.text = m_AllAnimData.allTextStr;
    }

    void Update()
    {
        if (m_AllAnimData == null)
        {
            return;
        }
        // Models are loaded through callbacks, so the search runs each frame until a loaded
        // model's Animation has a state named allAnim.
        if (m_Animation == null)
        {
            foreach (GameObject model in CKnowledgeManager.instance.m_KnowledgeModelManager.m_ModelTarget)
            {
                Animation anim = model != null ? model.GetComponentInChildren<Animation>() : null;
                // The Animation's string indexer gives null when there is no state of that name,
                // which skips models without the clip.
                if (anim != null && anim[m_AllAnimData.allAnim] != null)
                {
                    m_Animation = anim;
                    m_Animation[m_AllAnimData.allAnim].speed = m_AllAnimData.allAnimSpeed;
                    m_Animation.Play(m_AllAnimData.allAnim);
                    break;
                }
            }
        }
        if (m_Animation != null && !m_isDrag && m_Animation.isPlaying)
        {
            // normalizedTime keeps growing as the clip repeats, so the remainder keeps the slider
            // between 0 and 1: 2.25 gives 0.25.
            m_Slider.value = m_Animation[m_AllAnimData.allAnim].normalizedTime % 1f;
        }
    }

    private void SetSpeed(float speed)
    {
        if (m_Animation != null)
        {
            m_Animation[m_AllAnimData.allAnim].speed = speed;
        }
    }

    public void SliderClick()
    {
        m_isDrag = true;
        // Speed 0 holds the clip at its current time without stopping it.
        SetSpeed(0);
    }

    public void SliderStartDrag()
    {
        m_isDrag = true;
        SetSpeed(0);
    }

    public void SliderDrag()
    {
        if (m_Animation != null)
        {
            // Sample applies the pose at once, since the held clip would not move on its own.
            m_Animation[m_AllAnimData.allAnim].normalizedTime = m_Slider.value;
            m_Animation.Sample();
        }
    }

    public void SliderDragEnd()
    {
        m_isDrag = false;
        // Restores the movement's speed from the JSON, or 1 when there is none.
        SetSpeed(m_AllAnimData != null ? m_AllAnimData.allAnimSpeed : 1);
    }

    public void SliderClickUp()
    {
        m_isDrag = false;
        SetSpeed(m_AllAnimData != null ? m_AllAnimData.allAnimSpeed : 1);
    }
}

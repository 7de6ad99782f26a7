/*
 * Holds a summary view with two states: a windowed summary and a full-screen image. The show
 * button switches to the full-screen state, and clicking the full-screen object switches back.
 * Init loads the image by path through NetworkMgr and sizes the scroll content to the image's
 * aspect ratio. OnActive always reopens the windowed state.
 */
using UnityEngine;
using UnityEngine.UI;
public class CKSPecialChemistrySummaryPanel : CKSpecialChemistryBasePanel
{
    [SerializeField]
    private Button m_ShowBtn;
    [SerializeField]
    private GameObject m_Summary_1;
    [SerializeField]
    private GameObject m_Summary_2;
    [SerializeField]
    private GameObject m_Window;
    [SerializeField]
    private Image m_FullScreenImage;
    [SerializeField]
    RectTransform m_Content;
    Button m_FullScreenBtn;
    public Canvas canvas;

    /// <summary>
    /// Both listeners set the same three objects to opposite states, so exactly one of the two
    /// views is visible after either click.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_ShowBtn.onClick.AddListener(() =>
        {
            m_Summary_1.SetActive(false);
            m_Summary_2.SetActive(true);
            m_Window.SetActive(false);
        });  
        // The full-screen object must carry a Button, because its click is what returns to the
        // windowed summary.
        m_FullScreenBtn = m_Summary_2.GetComponent<Button>();
        m_FullScreenBtn.onClick.AddListener(() => {
            m_Summary_1.SetActive(true);
            m_Summary_2.SetActive(false);
            m_Window.SetActive(true);
        });
    }

    /// <summary>
    /// Whether or not a path is given, the panel is hidden at the end; OnActive shows it later.
    /// </summary>
    public void Init(string path)
    {
        if (!string.IsNullOrEmpty(path))
        {
            Singleton<NetworkMgr>.GetInst().GetSprite(path, (isSuccess, msg, sprite_) =>
            {
                if (isSuccess)
                {
                    m_FullScreenImage.sprite = sprite_;
                    // Worked example: a 1000x2000 sprite gives scale 0.5; with Screen.width 1080
                    // and canvas.scaleFactor 1.5 the height is 1080 / 0.5 / 1.5 = 1440 canvas
                    // units, so the image spans the screen width at its own aspect ratio.
                    Vector2 size_= sprite_.rect.size;
                    var width = size_.x;
                    var height = size_.y;
                    var scale = width / height;
                    var yValue = Screen.width / scale / canvas.scaleFactor;
                    // Zero offsets make the image fill its anchor rectangle, so its height follows
                    // the content height set below.
                    m_FullScreenImage.GetComponent<RectTransform>().offsetMin = new Vector2(0,0);
                    m_FullScreenImage.GetComponent<RectTransform>().offsetMax = new Vector2(0,0);
                    m_Content.sizeDelta = new Vector2(0, yValue);
                    // Rebuilds at once so the new content height applies in this frame and not at
                    // the next layout pass.
                    LayoutRebuilder.ForceRebuildLayoutImmediate(m_Content);
                        
                }
            });
        }
        else
        {
            Debug.LogWarning("CKSPecialChemistrySummaryPanel path is null");
        }
        gameObject.SetActive(false);
    }

    public override void OnActive(bool isActive)
    {
        base.OnActive(isActive);
        if (isActive)
        {
            m_Summary_1.SetActive(true);
            m_Summary_2.SetActive(false);
            m_Window.SetActive(true);
        }
    }

}

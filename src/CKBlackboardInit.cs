/*
 * Shows Big and hides Small at start. Whenever cKText changes, it resizes the text to the content
 * width and rebuilds the layout at once, so scrolling to the top uses the new height.
 */
using UnityEngine;
using UnityEngine.UI;

public class CKBlackboardInit : MonoBehaviour
{

    public GameObject Big;
    public GameObject Small;
    public CKText cKText;
    public ScrollRect scrollRect;


    // Use this for initialization
    void Start()
    {
        Big.gameObject.SetActive(true);
        Small.gameObject.SetActive(false);
        cKText.OnTextChange = () =>
        {
            cKText.SetSize(scrollRect.content.rect.width, 0);

            LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);

            scrollRect.verticalNormalizedPosition = 1;
        };
    }
}

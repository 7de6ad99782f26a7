/*
 * Acts as a clickable chapter heading that shows the chapter name and, on click, scrolls both
 * linked page views to the same index; Awake caches the components that InitChapterTitle uses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChapterTitle : MonoBehaviour
{
    private Text Txt_Title;

    private Button btnClick;

    private Image image;

    public SRectPage  rectPage1;
    public SRectPage rectPage2;

    private void Awake()
    {
        image = image ?? this.GetComponent<Image>();
        Txt_Title = Txt_Title ?? GetComponentInChildren<Text>();
        btnClick = btnClick ?? GetComponent<Button>();
    }
    public void InitChapterTitle(ChapterInfo info,int index = -1)
    {
        // Clearing first stops a re-initialised title from stacking listeners that would scroll
        // twice.
        btnClick.onClick.RemoveAllListeners();
        btnClick.onClick.AddListener(()=> {
            rectPage1.ScrollToPage(index);
            rectPage2.ScrollToPage(index);
        });
        Txt_Title.text = info.Name;
    }

    public void SetSprite(Sprite s)
    {
        if (this.image.sprite == s)
            return;
            this.image.sprite =s;
    }
}

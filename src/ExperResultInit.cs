/*
 * Same text handling as the blackboard panel, but starts with Small shown and Big hidden: each
 * text change resizes, rebuilds the layout immediately, then scrolls to the top.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExperResultInit : MonoBehaviour
{
    public GameObject Big;      
    public GameObject Small;   
    public CKText cKText;
    public ScrollRect scrollRect;
	
	void Start () 
    {
        Big.gameObject.SetActive(false);
        Small.gameObject.SetActive(true);
        cKText.OnTextChange = () =>
        {
            cKText.SetSize(scrollRect.content.rect.width, 0);

            LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);

            scrollRect.verticalNormalizedPosition = 1;
        };
	}

}

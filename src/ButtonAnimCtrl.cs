/*
 * Plays a bounce on the chosen object when the pointer goes down here: three chained 0.1-second
 * scale tweens shrink it, overshoot it, then settle it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonAnimCtrl : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private GameObject bounceObj;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (bounceObj != null)
        {
            bounceObj.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.1f).OnComplete(delegate
            {
                bounceObj.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.1f).OnComplete(delegate
                {
                    // This always ends at unit scale, so a different starting scale is not
                    // restored.
                    bounceObj.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
                });
            });
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}

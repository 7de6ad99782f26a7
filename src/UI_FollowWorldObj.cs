/*
 * Each frame, projects obj's world position to the screen with the main camera, converts it to
 * canvas-local coordinates through UI_Camera, and moves this element there.
 */
using UnityEngine;

public class UI_FollowWorldObj : MonoBehaviour
{
    [SerializeField] Camera UI_Camera;

    RectTransform image;
    [SerializeField] GameObject obj;
    public RectTransform canvas_RectTransfrom;

    void Start()
    {
        image = GetComponent<RectTransform>();
        // Only obj's own active flag is checked; once this element is deactivated here, Update
        // stops running.
        if (!obj.activeSelf)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }
    }
    void Update()
    {
        UpdateNamePosition();
    }
    private void UpdateNamePosition()
    {
        var screenPosition = Camera.main.WorldToScreenPoint(obj.transform.position);

        Vector2 localPoint;
        // If the conversion fails, the element keeps its last position.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas_RectTransfrom, screenPosition, UI_Camera, out localPoint))
        {
            image.anchoredPosition = localPoint;
        }
    }
}

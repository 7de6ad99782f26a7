// Stand-in for the FingerGestures plug-in's pinch: PinchRecognizer watches two touches (Input) and, while their spread changes, sends OnPinch(PinchGesture) to its object; Delta is the change in pixels and Centimeters() converts it by Screen.dpi.
using UnityEngine;

public class PinchGesture
{
    public float Delta;
}

public class PinchRecognizer : MonoBehaviour
{
    float m_LastGap = -1;

    void Update()
    {
        if (Input.touchCount != 2)
        {
            m_LastGap = -1;
            return;
        }
        float gap = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
        if (m_LastGap >= 0 && gap != m_LastGap)
        {
            gameObject.SendMessage("OnPinch", new PinchGesture { Delta = gap - m_LastGap }, SendMessageOptions.DontRequireReceiver);
        }
        m_LastGap = gap;
    }
}

public static class FingerGestures
{
    public static float Centimeters(this float pixels)
    {
        return pixels / (Screen.dpi / 2.54f);
    }
}

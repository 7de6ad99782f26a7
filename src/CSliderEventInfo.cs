/*
 * A slider's events in a knowledge point: the event raised while it moves, the one raised at its
 * end, and its largest value.
 */
public class CSliderEventInfo
{
    public int m_EventID;
    public int m_EndEventID;
    public float m_fMaxValue;
}

/*
 * Counts time towards a span: Check adds the frame's time and says whether the span has passed;
 * Reset starts it again.
 */
public class VTimer
{
    private float m_fSpan;
    private float m_fTime;

    public VTimer(float span)
    {
        m_fSpan = span;
    }

    public bool Check(float deltaTime)
    {
        m_fTime += deltaTime;
        return m_fTime >= m_fSpan;
    }

    public void Reset()
    {
        m_fTime = 0;
    }
}

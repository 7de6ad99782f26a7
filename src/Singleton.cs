/*
 * Plain (non-component) singleton base: the first GetInst creates the one instance.
 */
public class Singleton<T> where T : class, new()
{
    private static T m_Instance;

    public static T GetInst()
    {
        if (m_Instance == null)
            m_Instance = new T();
        return m_Instance;
    }
}

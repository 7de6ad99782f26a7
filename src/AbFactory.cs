/*
 * Makes the asset bundle loaders of one LuaAdapter (network or local), through the method it is
 * given.
 */
using System;

public class AbFactory
{
    private Func<IAbLoader> m_Create;

    public AbFactory(Func<IAbLoader> create)
    {
        m_Create = create;
    }

    public IAbLoader CreateLoader()
    {
        return m_Create();
    }
}

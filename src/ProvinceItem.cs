/*
 * One entry of a picker list (ReuseScroller cell data): the shown name and the code saved for it.
 */
[System.Serializable]
public struct ProvinceItem
{
    public string name;
    public string code;

    public ProvinceItem(string _name, string _code)
    {
        name = _name;
        code = _code;
    }
}

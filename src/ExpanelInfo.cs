/// <summary>
/// An experiment panel of a chemistry knowledge point: its id, prefab path under K/Experiment/, the
/// event that opens it, and its title, icon, picture and text.
/// </summary>
public class ExpanelInfo
{
    public int m_id;
    public string path = string.Empty;
    public int m_EventID = -1;
    public string m_sTitle = string.Empty;
    public string m_sIconPath = string.Empty;
    public string m_sContentImageUrl = string.Empty;
    public string m_sContentText = string.Empty;
}

/*
 * The user's display settings (resolution, UI style, the feedback-tip countdown), kept in
 * SettingXml.xml in persistentDataPath through XmlManager. CUserInfoManager.m_Settinginfo holds
 * the loaded settings; UpdateXml saves them.
 */
using System.Xml;
using UnityEngine;

public class SettingXML
{
    /// <summary>
    /// Filled on the first read of inst and kept for every later read.
    /// </summary>
    static SettingXML _inst;

    /// <summary>
    /// Defaults taken from the screen size when the object is created; the saved file overrides
    /// them.
    /// </summary>
    public string width = Screen.width.ToString();
    public string height = Screen.height.ToString();
    public string style = "0";
    public string isTipFeedback = "8";

    public static SettingXML inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new SettingXML();
                XmlManager xml = new XmlManager(Path);
                // The presence of a "style" node decides whether all four values are read from the
                // file.
                if (xml.Exists("style"))
                {
                    _inst.width = xml.GetNode("width").InnerText;
                    _inst.height = xml.GetNode("height").InnerText;
                    _inst.style = xml.GetNode("style").InnerText;
                    _inst.isTipFeedback = xml.GetNode("isTipFeedback").InnerText;
                }
            }
            return _inst;
        }
    }

    static string Path
    {
        get { return "SettingXml"; }
    }

    /// <summary>
    /// Writes the values of the given object, not of this instance, then saves the file in one
    /// step.
    /// </summary>
    public void UpdateXml(SettingXML info)
    {
        XmlManager xml = new XmlManager(Path);
        Set(xml, "width", info.width);
        Set(xml, "height", info.height);
        Set(xml, "style", info.style);
        Set(xml, "isTipFeedback", info.isTipFeedback);
        xml.Sava();
    }

    /// <summary>
    /// Reuses the node of that name when it exists, else appends a new element of that name under
    /// the root, so a first save builds the file's nodes.
    /// </summary>
    static void Set(XmlManager xml, string name, string value)
    {
        XmlNode node = xml.GetNode(name);
        if (node == null)
            node = xml.Root.AppendChild(xml.Root.OwnerDocument.CreateElement(name));
        node.InnerText = value;
    }
}

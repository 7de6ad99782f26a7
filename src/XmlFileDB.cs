/*
 * The local XML store of knowledge point data, written out safely once a point's assets have all
 * loaded: persistentDataPath/XmlFileDB.xml.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;
using UnityEngine;

public class XmlFileDB
{
    private static XmlFileDB m_Instance;
    public static XmlFileDB instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new XmlFileDB();
            }
            return m_Instance;
        }
    }

    private Dictionary<string, string> m_Records = new Dictionary<string, string>();

    public Task WriteXmlAsync()
    {
        XElement root = new XElement("XmlFileDB");
        foreach (KeyValuePair<string, string> kv in m_Records)
        {
            root.Add(new XElement("item", new XAttribute("key", kv.Key), kv.Value));
        }
        string path = Application.persistentDataPath + "/XmlFileDB.xml";
        return Task.Run(() => root.Save(path));
    }
}

/*
 * Keeps three small XML files under HttpCode.writeableFilePath in step with runtime state: WBXml
 * holds a token, GUIXml an open count, and ABXml one abinfo record per asset bundle. Each Load
 * method reads its file through LoadXML, or builds and saves a default file when it is absent,
 * then parses the result into CUserInfoManager or CABManager. The parse runs synchronously inside
 * the LoadXML call. Each Update method goes through UpdateXML, which loads the file or starts an
 * empty document, lets a delegate edit it and writes it back. LoadWBXML and LoadGUIXML share the
 * one m_Callback field, so the parsers invoke whichever callback was stored last.
 */
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class CXMLInfoManager {
    static CXMLInfoManager _instance;
    /// <summary>
    /// Set by LoadWBXML and LoadGUIXML and run by ResloveInfo and ResloveGUIInfo. It stays set
    /// after a load, so a later parse reuses it unless it is replaced.
    /// </summary>
    System.Action m_Callback;

    CXMLInfoManager() {

    }

    /// <summary>
    /// Lazily creates the single instance on first access; the private constructor keeps other code
    /// from making more.
    /// </summary>
    public static CXMLInfoManager instance {
        get {
            if(null == _instance) {
                _instance = new CXMLInfoManager();
            }

            return _instance;
        }
    }

    public void LoadXML(string xmlpath, Action<XmlDocument> action)
    {
        // Paths take the form writeableFilePath/name.xml, so "WBXml" maps to WBXml.xml in that
        // folder.
        string xmlPath = HttpCode.writeableFilePath + "/" + xmlpath + ".xml";
        if (System.IO.File.Exists(xmlPath))
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities that the file
            // references.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);

            action.Invoke(xmlDoc);
        }
        else
        {
            // A missing file is reported as null rather than as an error. Every caller in this
            // class treats null as the cue to create and save a default document.
            action(null);
        }
    }

    // wbxml
    public void LoadWBXML(System.Action callback) {
        m_Callback = callback;
        // The default document is saved before parsing, so the file exists from then on. Its empty
        // token leaves the user's token unchanged.
        LoadXML("WBXml", (XmlDocument doc)=>{
            if(null == doc) {
                doc = CreateWBXML();
            }
            ResloveInfo(doc);       
        });
    }

    XmlDocument CreateWBXML()
    {
        string path = HttpCode.writeableFilePath + "/WBXml.xml";

        XmlDocument xmlDoc = new XmlDocument();

        // The default layout is <XmlInfo><Info token=""/></XmlInfo>, which is the root both
        // ResloveInfo and UpdateXMLInfo look for.
        XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, "XmlInfo", "");
        xmlDoc.AppendChild(node);

        XmlNode childNode = xmlDoc.CreateNode(XmlNodeType.Element, "Info", "");
        (childNode as XmlElement).SetAttribute("token", "");
        node.AppendChild(childNode);

        Debug.Log("CreateWBXML-->" + path);

        xmlDoc.Save(path);
        return xmlDoc;        
    }

    // abxml
    public void LoadABXML() {
        // No callback is stored here; the AB parse only feeds CABManager.
        LoadXML("ABXml", (XmlDocument doc)=>{
            if(null == doc) {
                doc = CreateABXML();
            }
            ResloveABInfo(doc);
        });
    }

    XmlDocument CreateABXML()
    {
        string path = HttpCode.writeableFilePath + "/ABXml.xml";

        XmlDocument xmlDoc = new XmlDocument();
        // Starts with an empty XmlInfo root, so ResloveABInfo stops at its child-count check until
        // UpdateABXMLInfo appends abinfo elements.
        XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, "XmlInfo", "");
        xmlDoc.AppendChild(node);

        xmlDoc.Save(path);
        return xmlDoc;
    }

    //EnterCountXML

    public void LoadGUIXML(System.Action callback)
    {
        m_Callback = callback;
        LoadXML("GUIXml", (XmlDocument doc) => {
            if (null == doc)
            {
                doc = CreateGUIXML();
            }
            ResloveGUIInfo(doc);
        });
    }

    XmlDocument CreateGUIXML()
    {
        string path = HttpCode.writeableFilePath + "/GUIXml.xml";

        XmlDocument xmlDoc = new XmlDocument();

        // The default layout is <EnterInfo><Info count=""/></EnterInfo>, the shape ResloveGUIInfo
        // and UpdateGUIXMLInfo expect.
        XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, "EnterInfo", "");
        xmlDoc.AppendChild(node);

        XmlNode childNode = xmlDoc.CreateNode(XmlNodeType.Element, "Info", "");
        (childNode as XmlElement).SetAttribute("count", "");
        node.AppendChild(childNode);

        xmlDoc.Save(path);
        return xmlDoc;
    }

    /// <summary>
    /// 解析
    /// </summary>
    void ResloveGUIInfo(XmlDocument doc) {
        //查找<EnterInfo>
        XmlNode xn1 = doc.SelectSingleNode("EnterInfo");
        // Each child is cast to XmlElement, so the root is expected to hold only elements.
        foreach (XmlElement xe in xn1.ChildNodes) {//遍历EnterInfo的所有子节点
            string strinfo = "";
            // GetAttribute returns an empty string, not null, for a missing attribute. The
            // IsNullOrEmpty test below is therefore what leaves StrOpenCount alone when no count
            // is stored.
            if(xe.GetAttribute("count") != null) {
                strinfo = xe.GetAttribute("count");
            }
            if (!string.IsNullOrEmpty(strinfo)) {
                CUserInfoManager.instance.m_UserInfo.StrOpenCount = strinfo;
            }
            // The callback runs once per child element: once for the default single Info child,
            // and not at all if the root is empty.
            m_Callback?.Invoke();
        }
    }

    /// <summary>
    /// 解析
    /// </summary>
    void ResloveInfo(XmlDocument doc)
    {
        //查找<XmlInfo>
        XmlNode xn1 = doc.SelectSingleNode("XmlInfo");
        foreach (XmlElement xe in xn1.ChildNodes)//遍历XmlInfo的所有子节点
        {
            string strinfo = "";
            if (xe.GetAttribute("token") != null)
            {
                strinfo = xe.GetAttribute("token");
            }
            if (!string.IsNullOrEmpty(strinfo))
            {
                // A stored empty token, as in the default file, never overwrites the current
                // m_Token.
                CUserInfoManager.instance.m_UserInfo.m_Token = strinfo;
            }
            // As in ResloveGUIInfo, the callback fires once per child element.
            m_Callback?.Invoke();
        }
    }

    void ResloveABInfo(XmlDocument doc)
    {
        //查找<XmlInfo>
        XmlNode xn1 = doc.SelectSingleNode("XmlInfo");


        var xmlNodeList = xn1.ChildNodes;
        // An empty root, such as the freshly created default, ends parsing here with nothing
        // registered.
        if (xmlNodeList.Count <= 0)
        {
            return;
        }
        foreach (XmlElement xe in xmlNodeList)//遍历XmlInfo的所有子节点
        {
            // Entries without a url are skipped, since url is the key UpdateABXMLInfo matches on.
            if (xe.GetAttribute("url") != null && xe.GetAttribute("url").Length > 0)
            {
                CABInfo cabInfo = new CABInfo();
                if (xe.GetAttribute("version") != null)
                {
                    cabInfo.m_ABVersion = xe.GetAttribute("version");
                }
                if (xe.GetAttribute("url") != null)
                {
                    cabInfo.m_ABURL = xe.GetAttribute("url");
                }
                if (xe.GetAttribute("path") != null)
                {
                    cabInfo.m_ABPath = xe.GetAttribute("path");
                }
                if (!string.IsNullOrEmpty(xe.GetAttribute("time")))
                {
                    // The time was written with the "s" format (yyyy-MM-ddTHH:mm:ss), which
                    // Convert.ToDateTime reads back. A missing time counts as used just now.
                    cabInfo.m_LastUseTime = Convert.ToDateTime(xe.GetAttribute("time"));
                }
                else
                {
                    cabInfo.m_LastUseTime = System.DateTime.Now;
                }

                // Each parsed record is handed to CABManager one at a time.
                CABManager.instance.SetLocalAbInfo(cabInfo);
            }
        }
    }

    #region xml 修改/创建
    /// <summary>
    ///  修改或创建xml文件
    /// </summary>
    public void UpdateXML(string path, Action<XmlDocument> action)
    {
        string strpath = HttpCode.writeableFilePath + "/" + path + ".xml";

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        // When the file is absent the document stays empty, and the delegate must add the root
        // before Save writes it out as a new file.
        if (System.IO.File.Exists(strpath))
        {
            xmlDoc.Load(strpath);
        }
        else
        {
            Debug.Log("文件不存在，新建并保存：" + strpath);
        }
        // Edits happen in memory and reach disk only through Save after the delegate returns, so
        // an exception in the delegate leaves the file untouched.
        action(xmlDoc);
        xmlDoc.Save(strpath);
    }


    /// <summary>
    /// Errors are swallowed; a missing XmlInfo root is created when the file was absent.
    /// </summary>
    public void UpdateTokenXMLInfo(string token) {
        try
        {
            UpdateXML("WBXml", (XmlDocument doc)=>{
                UpdateXMLInfo(token, doc);
            });
        }
        catch (Exception)
        {
        }
    }

    void UpdateXMLInfo(string info,XmlDocument xmlDoc)
    {
        //查找<XmlInfo>
        XmlNode xn1 = xmlDoc.SelectSingleNode("XmlInfo");
        // Recreating both XmlInfo and an Info child gives the loop below one element to write the
        // token onto; without the child, a fresh file would get no token.
        if (null == xn1)
        {
            xn1 = xmlDoc.AppendChild(xmlDoc.CreateElement("XmlInfo"));
            xn1.AppendChild(xmlDoc.CreateElement("Info"));
        }
        foreach (XmlElement xe in xn1.ChildNodes)//遍历XmlInfo的所有子节点
        {
            // GetAttribute never returns null, so every child element receives the token, whether
            // or not it had one before.
            if (xe.GetAttribute("token") != null)
            {
                xe.SetAttribute("token", info);//修改子节点token的值
            }

        }

    }

    /// <summary>
    /// 修改GUIXML
    /// </summary>
    /// <param name="info"></param>
    public void UpdateGUIXMLInfo(string info)
    {
        try
        {
            UpdateXML("GUIXml", (XmlDocument doc) => {
                XmlNode xn1 = doc.SelectSingleNode("EnterInfo");
                if (null == xn1)
                {
                    // Same repair as UpdateXMLInfo, using EnterInfo and an Info child that carries
                    // the count.
                    xn1 = doc.AppendChild(doc.CreateElement("EnterInfo"));
                    xn1.AppendChild(doc.CreateElement("Info"));
                }
                foreach (XmlElement xe in xn1.ChildNodes)
                {
                    if (xe.GetAttribute("count") != null)
                    {
                        xe.SetAttribute("count", info);//修改子节点的值
                    }

                }
            });
        }
        catch (Exception)
        {
        }
    }

    public void UpdateABXMLInfo(CABInfo info)
    {
        try
        {
            UpdateXML("ABXml", (XmlDocument doc) => {
                UpdateABXMLInfo(info, doc);
            });
        }
        catch (Exception)
        {
        }
    }

    void UpdateABXMLInfo(CABInfo info, XmlDocument xmlDoc)
    {
        //查找<XmlInfo>
        XmlNode xn1 = xmlDoc.SelectSingleNode("XmlInfo");
        if (null == xn1)
        {
            xn1 = xmlDoc.AppendChild(xmlDoc.CreateElement("XmlInfo"));
        }

        // Records are keyed by url. The first element whose url compares equal to info.m_ABURL is
        // updated in place and the method returns, so this path never adds the same url twice.
        foreach (XmlElement xe in xn1.ChildNodes)//遍历XmlInfo的所有子节点
        {
            if (xe.GetAttribute("url") != null && info.m_ABURL.CompareTo(xe.GetAttribute("url")) == 0)
            {
                xe.SetAttribute("version", info.m_ABVersion);
                xe.SetAttribute("path", info.m_ABPath);
                xe.SetAttribute("time", info.m_LastUseTime.ToString("s"));
                return;
            }
        }

        // Reached only when no url matched. The root found or created above is fetched again, and
        // a new abinfo element with all four attributes is appended.
        XmlNode rootNode = xmlDoc.SelectSingleNode("XmlInfo");
        XmlElement dgXmlElem = xmlDoc.CreateElement("abinfo");
        dgXmlElem.SetAttribute("version", info.m_ABVersion);
        dgXmlElem.SetAttribute("url", info.m_ABURL);
        dgXmlElem.SetAttribute("path", info.m_ABPath);
        dgXmlElem.SetAttribute("time", info.m_LastUseTime.ToString("s"));
        rootNode.AppendChild(dgXmlElem);
    }
    #endregion

}

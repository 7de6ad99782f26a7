/*
 * Stores typed values as child elements of a single Root element in an XML file under the app's
 * persistent data path, optionally encrypting the whole file. The constructor builds the file
 * path, makes sure its folder exists, pads or trims the key when one is given, then calls Read,
 * which loads the file or creates and saves an empty one. GetInt, GetFloat and GetBool and the
 * matching Set methods find nodes through GetNode and read or write the element text, tagged by a
 * Type attribute. Set methods only change the in-memory Doc; nothing reaches disk until Sava is
 * called, which passes the indented XML through Encrypt when Encryption is on.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Globalization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.IO;

/// <summary>
/// Xml管理
/// 加密机制Rijndael，对称加密，
/// 密钥是自己定义的
/// </summary>
public class XmlManager
{
    /// <summary>
    /// Full file path, persistentDataPath plus "/" plus the given path plus ".xml"; used by Read,
    /// Sava and Delate.
    /// </summary>
    string Path;
    /// <summary>
    /// "Root"根节点
    /// </summary>
    public XmlNode Root;
    /// <summary>
    /// In-memory document: Read replaces it, the Set methods edit it and Sava writes it out.
    /// </summary>
    XmlDocument Doc;
    /// <summary>
    /// 加密
    /// </summary>
    public bool Encryption;
    /// <summary>
    /// Only used when Encryption is true; in that case the constructor replaces it with the
    /// caller's key and brings it to exactly 32 characters.
    /// </summary>
    public string Key = "123456789";
    /// <summary>
    /// Set true only by Read when it had to create the file.
    /// </summary>
    bool isone;
    //密码
    public XmlManager(string path, string key = null)
    {
        //采用原生文件
        Path = Application.persistentDataPath + "/";
        // For example, path "Save/user" gives "<persistentDataPath>/Save/user.xml".
        Path += path + ".xml";
        int indexPath = Path.Length - 1;
        //得到文件名称
        for (int i = Path.Length - 1; i >= 0; i--)
        {
            // Scans backwards for the last separator; the "/" appended above guarantees one is
            // found, so the folder is everything up to and including it, e.g.
            // "<persistentDataPath>/Save/".
            if (Path[i] == '/' || Path[i] == '\\')
            {
                indexPath = i;
                break;
            }
        }
        StringBuilder foldPath = new StringBuilder();
        for (int i = 0; i <= indexPath; i++)
        {
            foldPath.Append(Path[i]);
        }
        // Creating the folder first lets Read's Sava write a new file even when path names
        // subfolders that do not exist yet.
        if (!System.IO.Directory.Exists(foldPath.ToString()))
        {
            System.IO.Directory.CreateDirectory(foldPath.ToString());
        }
        // Encryption is switched on only here, by passing a key; with key null the file stays
        // plain XML and Key is unused.
        if (key != null)
        {
            Encryption = true;
            if (key.Length > 0)
                this.Key = key;
        }
        if (Encryption)
        {
            // Pads by appending characters taken from the start, cycling because Key grows as it
            // is read: "abcde" becomes "abcdeabcde…" stopped at 32 characters. Encrypt uses the
            // UTF-8 bytes, so 32 ASCII characters make a 32-byte Rijndael key.
            if (Key.Length < 32)
            {
                indexPath = 0;
                while (Key.Length < 32)
                {
                    Key += Key[indexPath];
                    indexPath++;
                }
            }
            else if (Key.Length > 32)
            {
                // Longer keys keep only their first 32 characters.
                StringBuilder indexKey = new StringBuilder();
                for (int i = 0; i < 32; i++)
                {
                    indexKey.Append(key[i]);
                }
                Key = indexKey.ToString();
            }
        }
        // Read runs last because decrypting an existing file needs the final Key and Encryption
        // flag.
        Read();
    }
    /// <summary>
    /// 载入XML内容
    /// </summary>
    public void Read()
    {
        XmlDocument doc = new XmlDocument();
        //不存在则创建
        if (!File.Exists(Path))
        {
            // New files start with an element named Root carrying Type="root"; GetNode and the Set
            // methods all work beneath this element.
            XmlElement rootelement = doc.CreateElement("Root");
            XmlAttribute xmla = doc.CreateAttribute("Type");
            xmla.Value = "root";
            rootelement.SetAttributeNode(xmla);
            Root = rootelement;
            doc.AppendChild(Root);
            // Doc must be assigned before Sava, which writes Doc rather than the local doc.
            Doc = doc;
            Sava();
            isone = true;
        }
        else//存在则读取
        {
            // Encrypted files hold Base64 text, so they are decrypted to an XML string first; a
            // wrong key makes Decrypt throw, and that exception leaves the constructor.
            if (Encryption)
                doc.LoadXml(Decrypt(File.ReadAllText(Path)));
            else
                doc.Load(Path);
            // Root is the top-level element named Root; a file whose root has another name leaves
            // Root null.
            Root = doc.SelectSingleNode("Root");
        }
        Doc = doc;
    }
    /// <summary>
    /// 判断是否是第一次加载
    /// </summary>
    public bool IsCreate
    {
        // True only for an instance whose Read created the file; nothing sets it back to false,
        // even if Read is called again on the existing file.
        get { return isone; }
    }
    #region 直接获取对应数据类型
    /// <summary>
    /// 得到整数数据
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public int GetInt(string name)
    {
        // Returns 0 when the node is missing, has no Type attribute or its Type is not "Int";
        // int.Parse throws if the stored text is not an integer.
        XmlNode xmln = GetNode(name);
        if (xmln == null)
        {
            return 0;
        }
        else
        {
            XmlAttribute xa = xmln.Attributes["Type"];
            if (xa == null)
            {
                return 0;
            }
            if (xa.Value == "Int")
            {
                return int.Parse(xmln.InnerText);
            }
            else
                return 0;
        }
    }
    /// <summary>
    /// 直接得到一个float数据
    /// </summary>
    /// <param name="name">节点的名称</param>
    /// <returns></returns>
    public float GetFloat(string name)
    {
        XmlNode xmln = GetNode(name);
        if (xmln == null)
        {
            return 0;
        }
        else
        {
            XmlAttribute xa = xmln.Attributes["Type"];
            if (xa == null)
            {
                return 0;
            }
            if (xa.Value == "Float")
            {
                // float.Parse uses the invariant culture; a comma separator written under another
                // culture is read as a decimal point.
                return float.Parse(xmln.InnerText.Replace(',', '.'), CultureInfo.InvariantCulture);
            }
            else
                return 0;
        }
    }
    /// <summary>
    /// 得到名称为name的bool值
    /// </summary>
    /// <param name="name">节点的名称</param>
    /// <returns></returns>
    public bool GetBool(string name)
    {
        XmlNode xmln = GetNode(name);
        if (xmln == null)
        {
            return false;
        }
        else
        {
            XmlAttribute xa = xmln.Attributes["Type"];
            if (xa == null)
            {
                return false;
            }
            if (xa.Value == "Bool")
            {
                // bool.Parse accepts the "True"/"False" text that SetBool writes through ToString.
                return bool.Parse(xmln.InnerText);
            }
            else
                return false;
        }
    }
    #endregion

    #region 设置一个数据
    /// <summary>
    /// 设置一个整数值
    /// </summary>
    /// <param name="name">名字</param>
    /// <param name="value">值</param>
    public void SetInt(string name, int value)
    {
        XmlNode xmln = GetNode(name);
        if (xmln == null)
        {
            // A new element is named after name, holds the value as text and gets Type="Int", then
            // is appended under Root; it is not saved until Sava.
            XmlElement xmlr = Doc.CreateElement(name);
            xmlr.InnerText = value.ToString();
            XmlAttribute xmla = Doc.CreateAttribute("Type");
            xmla.Value = "Int";
            xmlr.SetAttributeNode(xmla);
            Root.AppendChild(xmlr);
        }
        else
        {
            // An existing node is overwritten only when its first attribute is "Int", which for
            // elements made here is Type; a node of another type keeps its old value and no error
            // is raised.
            if (xmln.Attributes[0].Value == "Int")
            {
                xmln.InnerText = value.ToString();
            }
        }
    }
    /// <summary>
    /// 设置一个float值
    /// </summary>
    /// <param name="name">名字</param>
    /// <param name="value">值</param>
    public void SetFloat(string name, float value)
    {
        XmlNode xmln = GetNode(name);
        if (xmln == null)
        {
            XmlElement xmlr = Doc.CreateElement(name);
            // "F5" keeps five decimals, e.g. 1.5f is stored as "1.50000" using the invariant
            // culture's decimal separator; digits beyond five decimals are lost.
            xmlr.InnerText = value.ToString("F5", CultureInfo.InvariantCulture);
            XmlAttribute xmla = Doc.CreateAttribute("Type");
            xmla.Value = "Float";
            xmlr.SetAttributeNode(xmla);
            Root.AppendChild(xmlr);
        }
        else
        {
            if (xmln.Attributes[0].Value == "Float")
            {
                xmln.InnerText = value.ToString("F5", CultureInfo.InvariantCulture);
            }
        }
    }
    /// <summary>
    /// 设置一个bool值
    /// </summary>
    /// <param name="name">名字</param>
    /// <param name="value">值</param>
    public void SetBool(string name, bool value)
    {
        XmlNode xmln = GetNode(name);
        if (xmln == null)
        {
            XmlElement xmlr = Doc.CreateElement(name);
            xmlr.InnerText = value.ToString();
            XmlAttribute xmla = Doc.CreateAttribute("Type");
            xmla.Value = "Bool";
            xmlr.SetAttributeNode(xmla);
            Root.AppendChild(xmlr);
        }
        else
        {
            // Same rule as the other setters: a node whose first attribute is not "Bool" is left
            // unchanged.
            if (xmln.Attributes[0].Value == "Bool")
            {
                xmln.InnerText = value.ToString();
            }
        }
    }
    #endregion

    /// <summary>
    /// 判断某一节点是否存在
    /// </summary>
    /// <param name="name">节点名称</param>
    /// <returns></returns>
    public bool Exists(string name)
    {
        // name is evaluated as an XPath expression relative to Root, so a plain name matches
        // direct children only.
        return Root.SelectNodes(name).Count > 0 ? true : false;
    }

    /// <summary>
    /// 获取的节点
    /// </summary>
    /// <param name="name">根节点的孩子的结点的名称</param>
    /// <returns></returns>
    public XmlNode GetNode(string name)
    {
        XmlNodeList xnl = Root.SelectNodes(name);
        // Returns the first match, so duplicate names resolve to the earliest element and later
        // ones are never read or written.
        return xnl.Count > 0 ? xnl[0] : null;
    }
    /// <summary>
    /// 保存文档
    /// </summary>
    public void Sava()
    {
        // An encrypted save writes Base64 ciphertext of the indented XML text; a plain save lets
        // XmlDocument write the file directly.
        if (Encryption)
        {
            string content = ConvertXmlToString(Doc);
            File.WriteAllText(Path, Encrypt(content));
        }
        else
            Doc.Save(Path);
    }
    #region 一些辅助方法
    public override string ToString()
    {
        string content = ConvertXmlToString(Doc);
        // Combines the path, Root's string form and the full XML text into one string.
        return "XmlManage:" + Path + Root.ToString() + ":" + content;
    }
    /// <summary>
    /// 删除这个文件
    /// </summary>
    public void Delate()
    {
        // Only the file is removed; Doc and Root stay in memory, so a later Sava writes the file
        // again.
        if (File.Exists(Path))
        {
            File.Delete(Path);
        }
    }
    /// <summary>
    /// 加密
    /// </summary>
    /// <param name="toE"></param>
    /// <returns></returns>
    string Encrypt(string toE)
    {
        // With Rijndael's default 128-bit block, ECB and PKCS7, the ciphertext is the UTF-8 input
        // rounded up to the next multiple of 16 bytes, with a full extra block when it already is
        // one: 20 bytes become 32, 16 become 32. The result is then Base64 encoded.
        byte[] keyArray = Encoding.UTF8.GetBytes(Key);
        Array.Resize(ref keyArray, 32);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] toEArray = Encoding.UTF8.GetBytes(toE);
        byte[] resultArray = cTransform.TransformFinalBlock(toEArray, 0, toEArray.Length);
        return System.Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }
    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="toD"></param>
    /// <returns></returns>
    string Decrypt(string toD)
    {
        byte[] keyArray = Encoding.UTF8.GetBytes(Key);
        Array.Resize(ref keyArray, 32);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] toEArray = null;
        byte[] resultArray = null;
        try
        {
            // Bad Base64 and a failed PKCS7 padding check, which a wrong key usually causes, both
            // land in the catch and are rethrown as one generic Exception without the original
            // cause.
            toEArray = Convert.FromBase64String(toD);
            resultArray = cTransform.TransformFinalBlock(toEArray, 0, toEArray.Length);
        }
        catch (Exception)
        {
            throw new Exception("解密失败核对密码");
        }
        return Encoding.UTF8.GetString(resultArray);
    }
    /// <summary>
    /// 把xml对象转换成字符串
    /// </summary>
    /// <param name="xmlDoc"></param>
    /// <returns></returns>
    public string ConvertXmlToString(XmlDocument xmlDoc)
    {
        MemoryStream stream = new MemoryStream();
        // A null encoding makes XmlTextWriter write UTF-8, which the StreamReader below decodes.
        XmlTextWriter writer = new XmlTextWriter(stream, null);
        writer.Formatting = System.Xml.Formatting.Indented;
        xmlDoc.Save(writer);
        StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8);
        // The stream is rewound after saving; reading from its end position would return an empty
        // string.
        stream.Position = 0;
        string xmlString = sr.ReadToEnd();
        sr.Close();
        stream.Close();
        return xmlString;
    }
    #endregion
}

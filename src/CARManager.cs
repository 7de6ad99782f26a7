/*
 * Manages the scene's AR camera and the list of recognisable pictures. OpenARCamera needs
 * m_ARInfos to be filled first. When it is empty, it requests the full picture list and leaves a
 * one-shot callback. ResolverJsonData turns the reply into CARInfo entries, and InitARWindow
 * creates one CARImageTarget per entry and then runs that callback to open the camera. Disabling
 * the component closes the camera again.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EasyAR;

public class CARManager : MonoBehaviour
{
    /// <summary>
    /// AR物体目标
    /// </summary>
    public CARImageTarget m_ARImageTarget;

    /// <summary>
    /// AR图片
    /// </summary>
    public GameObject m_ARImageTargets;

    public EasyARBehaviour m_EasyARBehaviour;

    public Dictionary<string, CARInfo> m_ARInfos = new Dictionary<string, CARInfo>();

    public static CARManager instance;

    private string m_strEasyARKey = string.Empty;
    public CameraDeviceBehaviour m_CameraDeviceBehaviour;

    private System.Action m_FirstCallback;

    private bool m_bListRequesting = false;

    void Start()
    {
        // The first instance to run Start becomes the shared instance; any later one destroys its
        // whole GameObject.
        if (instance == null)
            instance = this;
        else
            Destroy(this.gameObject);
    }

    private void OnDisable()
    {
        CloseARCamera();
    }

    public void GetKnowledgeByImgName()
    {
        Singleton<PostMgr>.GetInst().GetKnowledgeAllARInfo(ResolverJsonData);
    }

    private void ResolverJsonData(JsonData json)
    {
        m_bListRequesting = false;

        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            string message = json["msg"].ToString();
            Debug.Log("GetKnowledgeByImgName Error!" + message);
            return;
        }

        int length = json["data"].Count;

        JsonData datas = json["data"];

        List<CARInfo> targets = new List<CARInfo>();

        for (int i = 0; i < length; i++)
        {
            JsonData data = datas[i];

            CARInfo info = new CARInfo();

            // An empty path or name stops reading the list altogether, so that entry and every
            // entry after it are dropped.
            if (data["path"].ToString().Length > 0)
                info.m_strPath = data["path"].ToString();
            else
                break;

            if (data["name"].ToString().Length > 0)
                info.m_strName = data["name"].ToString();
            else
                break;

            info.m_nARImageID = int.Parse(data["kid"].ToString());

            targets.Add(info);

            // A repeated kid keeps its first dictionary entry and is only logged, but it was
            // already added to targets, so it still gets its own target object.
            if (m_ARInfos.ContainsKey(info.m_nARImageID.ToString()))
            {
                Debug.Log(info.m_nARImageID.ToString());
            }
            else
            {
                m_ARInfos.Add(info.m_nARImageID.ToString(), info);
            }
        }
        InitARWindow(targets);
    }

    /// <summary>
    /// 初始化ar window中物体目标信息
    /// </summary>
    public void InitARWindow(List<CARInfo> infos)
    {
        GameObject go;
        CARImageTarget target;
        int length = infos.Count;
        for (int i = 0; i < length; i++)
        {
            // Each info gets a GameObject from CTools.addChild with the target template and the
            // container, and that object is activated and then configured.
            go = CTools.addChild(m_ARImageTarget.gameObject, m_ARImageTargets);

            go.SetActive(true);

            target = go.GetComponent<CARImageTarget>();

            target.InitARImageTargets(infos[i]);

        }
        // The callback runs once and is cleared, so a later list load does not reopen the camera
        // by itself.
        if (m_FirstCallback != null)
        {
            m_FirstCallback();
            m_FirstCallback = null;
        }
    }

    public void OpenARCamera()
    {
        // With no pictures loaded yet, the camera stays closed until the list arrives. An error
        // reply never reaches InitARWindow, so in that case the camera does not open.
        if (m_ARInfos.Count <= 0)
        {
            if (m_bListRequesting)
                return;

            m_bListRequesting = true;
            GetKnowledgeByImgName();
            
            m_FirstCallback = () =>
            {
                OpenARCamera();
            };

            return ;
        }

        m_EasyARBehaviour.gameObject.SetActive(true);
        m_CameraDeviceBehaviour.OpenAndStart();
    }

    public void CloseARCamera()
    {
        m_CameraDeviceBehaviour.Close();
        m_EasyARBehaviour.gameObject.SetActive(false);
    }

    private IEnumerable WaitForCloseCamera()
    {
        yield return new WaitForSeconds(1);
        if (!m_EasyARBehaviour.gameObject.activeSelf)
        {
            Debug.Log(" m_CameraDeviceBehaviour.Close");
            m_CameraDeviceBehaviour.Close();
        }
    }

    public void SetARKey(string key)
    {
        m_strEasyARKey = key;
        m_EasyARBehaviour.Key = key;
    }

}

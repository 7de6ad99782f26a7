/*
 * Makes the UI of a knowledge point under m_UIParent (the knowledge point's canvas, on the
 * "CKnowledgeManager/CKUIManager" object): buttons, images and videos from the views the content
 * names (a name with no view gets a plain object), placed and sized as the content says. The
 * physics buttons go in a holder of their own that InitPhysicsButtonsParent makes anew.
 */
using UnityEngine;
using UnityEngine.UI;

public class CKUIManager : MonoBehaviour
{
    public Transform m_UIParent;
    private Transform m_PhysicsButtonsParent;

    void Awake()
    {
        if (m_UIParent == null)
        {
            m_UIParent = transform;
        }
    }

    private GameObject CreateUI(string path, string name, Transform parent, CKUIBase uiBase)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        GameObject go;
        if (prefab != null)
        {
            go = Instantiate(prefab, parent, false);
        }
        else
        {
            go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
        }
        go.name = name;
        RectTransform rect = go.GetComponent<RectTransform>();
        if (uiBase != null && rect != null)
        {
            rect.anchoredPosition = uiBase.m_UIPos;
            rect.sizeDelta = uiBase.m_UIsizeDelta;
        }
        return go;
    }

    private T GetOrAdd<T>(GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// 物理知识点按钮的父节点(重新创建)
    /// </summary>
    public void InitPhysicsButtonsParent()
    {
        if (m_PhysicsButtonsParent != null)
        {
            Destroy(m_PhysicsButtonsParent.gameObject);
        }
        GameObject go = new GameObject("PhysicsButtons", typeof(RectTransform));
        go.transform.SetParent(m_UIParent, false);
        m_PhysicsButtonsParent = go.transform;
    }

    public GameObject CreateButtonForPhysics(int index, string path, CKButtonInfo info)
    {
        GameObject go = CreateUI(path, "Button" + info.m_id, m_PhysicsButtonsParent, info);
        GetOrAdd<Button>(go);
        Text label = go.GetComponentInChildren<Text>();
        if (label != null)
        {
            label.text = info.m_strTips;
        }
        return go;
    }

    public GameObject CreateBackBtnForPhysics(string path)
    {
        GameObject go = CreateUI(path, "BackButton", m_PhysicsButtonsParent, null);
        GetOrAdd<Button>(go);
        return go;
    }

    public GameObject CreateImageForPhysics(int key, string path, CKImageInfo info)
    {
        GameObject go = CreateUI(path, "Image" + info.m_id, m_UIParent, info.m_DicUIBaseMap[key]);
        Image image = GetOrAdd<Image>(go);
        info.GetSprite(key, (Sprite sprite) =>
        {
            if (image != null)
            {
                image.sprite = sprite;
            }
        });
        return go;
    }

    public GameObject CreateVideoForPhysics(int key, string path, CKVideoInfo info)
    {
        GameObject go = CreateUI(path, "Video" + info.m_id, m_UIParent, info.m_DicUIBasesMap[key]);
        GetOrAdd<CKVideo>(go).m_VideoInfo = info;
        return go;
    }
}

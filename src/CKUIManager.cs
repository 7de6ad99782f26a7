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
    /// <summary>
    /// This is the parent of every image and video made here; it falls back to this object's own
    /// transform when none is set.
    /// </summary>
    public Transform m_UIParent;
    //知识点的UI物体(化学/地理的进度条、事件列表、按钮列表、实验面板)
    public System.Collections.Generic.List<GameObject> m_UITargets = new System.Collections.Generic.List<GameObject>();
    /// <summary>
    /// This is the physics buttons' holder; it is null until InitPhysicsButtonsParent runs.
    /// </summary>
    private Transform m_PhysicsButtonsParent;

    void Awake()
    {
        if (m_UIParent == null)
        {
            m_UIParent = transform;
        }
    }

    /// <summary>
    /// Loads the view from Resources by path; a path with no prefab gives an empty RectTransform
    /// object instead, so callers always get an object. The rename replaces the "(Clone)" name, and
    /// position and size are set only when uiBase is given.
    /// </summary>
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
        // With a null uiBase, as for the back button, the prefab keeps its own layout.
        if (uiBase != null && rect != null)
        {
            rect.anchoredPosition = uiBase.m_UIPos;
            rect.sizeDelta = uiBase.m_UIsizeDelta;
        }
        return go;
    }

    /// <summary>
    /// Reuses a component the view already has, else adds one, so callers can always configure the
    /// result.
    /// </summary>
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
        // Destroy takes effect at the end of the frame, so the old and new holders exist together
        // until then.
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
        // InitPhysicsButtonsParent must run first; while the holder is null the button is made at
        // the scene root.
        GameObject go = CreateUI(path, "Button" + info.m_id, m_PhysicsButtonsParent, info);
        // The lambda captures info, so each button raises its own m_nEventID on the knowledge
        // point's bus.
        GetOrAdd<Button>(go).onClick.AddListener(() => CKEventManager.instance.NotifyKListener(info.m_nEventID));
        // The first Text on the button or its children, if any, shows the tip.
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
        // The key must exist in info.m_DicUIBaseMap; a missing key throws before any sprite is
        // asked for.
        GameObject go = CreateUI(path, "Image" + info.m_id, m_UIParent, info.m_DicUIBaseMap[key]);
        Image image = GetOrAdd<Image>(go);
        // The sprite may arrive later; the check skips an Image destroyed in the meantime.
        info.GetSprite(key, (Sprite sprite) =>
        {
            if (image != null)
            {
                image.sprite = sprite;
            }
        });
        return go;
    }

    /// <summary>
    /// 科学知识点图片:视图带CKnowledgeUIDrop的是拖拽图片栏(以图片为底图),带UISlotAndScience的是
    /// 图片的插槽(放在其空间位置上),其余为普通图片
    /// </summary>
    public GameObject CreateScienceImage(int key, string path, CKImageInfo info)
    {
        //保留视图的名字(拖拽图片按名字找到图片栏"ScienceDrop")
        GameObject go = CreateUI(path, path.Substring(path.LastIndexOf('/') + 1), m_UIParent, info.m_DicUIBaseMap[key]);
        // A drop bar is set up entirely by CKnowledgeUIDrop and gets no sprite here.
        CKnowledgeUIDrop drop = go.GetComponent<CKnowledgeUIDrop>();
        if (drop != null)
        {
            drop.InitUIDropForScience(key, info);
            return go;
        }
        UISlotAndScience slot = go.GetComponent<UISlotAndScience>();
        if (slot != null)
        {
            // A slot is also placed at its space position, then still gets the sprite below.
            slot.GetAboutId(info.m_id, info.m_UISpacePos, info.m_Camrea);
        }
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
        // This only stores the content; playback happens later, through
        // CKVideo.PlayVideoForPhysics with a key.
        GetOrAdd<CKVideo>(go).m_VideoInfo = info;
        return go;
    }
}

/*
 * Counts correct sorting clicks. An inspector list pairs each sortable GameObject with a category
 * name. When a release ray from ModelCamera hits a listed object, a UI hit under UICamera exists
 * and the category matches, the object is hidden and counted. Completion is logged once the count
 * reaches the length of the list.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Classify_string
{
    public string name;
    public GameObject value;
}
public class GeoRayDicClassify : MonoBehaviour
{
    public GameObject m_canvas;
    CGeoRayClassifyMethod m_geoRayClassifyBase = new CGeoRayClassifyMethod();
    Dictionary<GameObject, string> m_DicClassify = new Dictionary<GameObject, string > ();
    int count = 0;
    public Classify_string[] classify_Strings;
    private void Start()
    { 

            for (int i = 0; i < classify_Strings.Length; i++)
            {
            Debug.LogError(i);
            // The GameObject is the dictionary key, so two entries with the same object make Add
            // throw and end Start early.
            m_DicClassify.Add(classify_Strings[i].value, classify_Strings[i].name);
            }

    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Click();
        }
    }
    /// <summary>
    /// 点击，进行射线检测
    /// </summary>
    void Click()
    {
        Ray ray = GameObject.Find("ModelCamera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        // 判断 UI 是否位于最上层   可叠加，目前为了方便阅读，只判断现有一个
        if (m_geoRayClassifyBase.GetCollider2D("UICamera") != null && Physics.Raycast(ray, out hitInfo))
        {
            // A hit object with no entry in the inspector
            // list is ignored.
            string category;
            if (!m_DicClassify.TryGetValue(hitInfo.collider.gameObject, out category)) return;
            Debug.LogError(category);
            if (category.Equals(m_geoRayClassifyBase.GetCollider2D("UICamera")))
            {
                hitInfo.collider.gameObject.SetActive(false);
                // A hidden object is inactive and no longer hit by the ray, so each listed object
                // counts at most once.
                count++;
            }

            if(count>= classify_Strings.Length)
            {
                Debug.LogError("完成");
            }
        }
    }
}

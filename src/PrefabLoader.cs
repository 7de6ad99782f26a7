/*
 * On Awake, instantiates a prefab under this object in place of its existing children, or uses an
 * assigned template object instead. The result is kept for GetTample.
 */
using UnityEngine;

public class PrefabLoader : MonoBehaviour
{

    public GameObject _prefab;
    public GameObject _tample;

    public string reName;

    private bool isInit = false;

    private GameObject tampleGo;
    void Awake()
    {
        Initial();
    }

    public virtual GameObject Initial()
    {
        // Runs once per instance; later calls return null, so callers that need the object use
        // GetTample.
        if (isInit)
        {
            return null;
        }
        isInit = true;

        if (_tample != null)
        {
            tampleGo = _tample;
            return tampleGo;
        }

        // Existing children are destroyed first; Destroy takes effect at the end of the frame.
        foreach (Transform tansform in transform)
        {
            Destroy(tansform.gameObject);
        }

        tampleGo = Instantiate(_prefab, transform);

        tampleGo.layer = gameObject.layer;

        if (reName != null && reName.Length > 0)
        {
            tampleGo.name = reName;
        }

        // Copies this object's layer to every descendant, inactive ones included.
        Transform[] all = tampleGo.transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform newT in all)
        {
            newT.gameObject.layer = gameObject.layer;
        }

        return tampleGo;
    }

    public GameObject GetTample()
    {
        Initial();
        return tampleGo;
    }
}

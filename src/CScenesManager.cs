/*
 * Keeps a single persistent scene-switching component alive across scene loads. It loads scenes
 * either by name or by falling back to the first build scene, and records a loaded name as the
 * current subject.
 */
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
public class CScenesManager : MonoBehaviour
{
    public static CScenesManager instance;
    Material A;

    // Start is called before the first frame update
    void Start()
    {
        // Runs before the singleton check, so a duplicate is also marked persistent just before it
        // is destroyed.
        DontDestroyOnLoad(gameObject);
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    void GetABResources(string abpath, System.Action<AssetBundle> initcallback)
    {
        string url = abpath;
        string name = this.name;
        string fversion = CUserInfoManager.instance.m_CurrKnowledgeVersion;
        CABManager.instance.LoadAssetBundle(url, fversion, (abUrl, ab) =>
        {
            initcallback(ab);
        });
    }
    public void LoadScene()
    {
        SceneManager.LoadScene("Default");
    }
    public void LoadScene(string name)
    {
        if (name.Length > 0)
        {
            SceneManager.LoadSceneAsync(name);
            CUserInfoManager.instance.m_CurrSubjectName = name;
        }
        else
        {
            // An empty name loads build index 0 synchronously, and the current subject name is
            // left unchanged.
            SceneManager.LoadScene(0);
        }
    }

}

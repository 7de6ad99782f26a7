/*
 * Holds small Unity test behaviours. ABTest wires its button so that one click switches to
 * landscape, closes the TabPanel and pushes the KnowleageWindow panel through UIMgr, hides the
 * knowledge manager and the button's own canvas group, and starts TestLua. After a one-second
 * wait, TestLua queues a Lua script and two asset bundles with ResDownLoad and hands them to
 * LoadLuaUri on the LuaManager. The other types try out a generic constraint, an interface
 * implementation and follow-the-target movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class ABTest : MonoBehaviour
{
    AssetBundle ab;
    
    public CKnowledgeManager m_CKnowledgeManager;

    public GameObject luaManagerGame;

    public GameObject rootGo;

    IEnumerator LoadAB()
    {
        string uri = HttpCode.HttpBaseUrl + "res/ABTest/droptest.unity3d";
        UnityWebRequest request = UnityWebRequestAssetBundle.GetAssetBundle(uri);
        yield return request.SendWebRequest();

        ab = (request.downloadHandler as DownloadHandlerAssetBundle).assetBundle;
        yield return null;
        GameObject obj = ab.LoadAsset<GameObject>("droptest");
        if (obj != null)
        {
            Instantiate(obj, luaManagerGame.transform);
        }
    }

    public string jsonStr = "";


    /// <summary>
    /// 测试lua
    /// </summary>
    /// <returns></returns>
    IEnumerator TestLua()
    {
       yield return new WaitForSeconds(1);
        LuaManager luaManagerTest = luaManagerGame.GetComponent<LuaManager>();

        LitJson.JsonMapper.ToObject(jsonStr);

        List<string> list = new List<string>();
        list.Add(HttpCode.HttpBaseUrl + "res/windows/assetbundles/font.unity3d");
        list.Add(HttpCode.HttpBaseUrl + "res/ABTest/droptest.unity3d");
        // The Lua script is queued with a null second argument and each bundle with "0"; the same
        // script URI and bundle list are then passed to LoadLuaUri below.
        ResDownLoad.instance.Prepare<string>(HttpCode.HttpBaseUrl + "res/windows/lua/nn_xie_01.lua", null);
        for (int i = 0; i < list.Count; i++)
        {
            ResDownLoad.instance.Prepare<AssetBundle>(list[i], "0");
        }

        luaManagerTest.LoadLuaUri("droptest", HttpCode.HttpBaseUrl + "res/windows/lua/nn_xie_01.lua", rootGo
            ,HttpCode.HttpBaseUrl + "res/windows/", list);
    }

    void Start()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            MonoSingleton<UIMgr>.GetInst().CloseDontDestroyPanel("TabPanel");

            m_CKnowledgeManager.gameObject.SetActive(false);

            StartCoroutine(TestLua());

            MonoSingleton<UIMgr>.GetInst().PushPanel("KnowleageWindow");
            // Alpha 0 only makes the button's canvas group invisible; the object stays active in
            // the hierarchy.
            this.GetComponent<CanvasGroup>().alpha = 0;

            MonoSingleton<UIMgr>.GetInst().SetBgActive(false);
        });   
    }
}
/// <summary>
/// 动画事件测试
/// </summary>
public class AnimationEvent : MonoBehaviour
{
    public void TestAnimation()
    {
        Debug.LogError("蚂蚁雅黑");
    }
}
/// <summary>
/// 访问权限
/// </summary>
public class Access:MonoBehaviour
{
    public int a;
    public int b = 1;

}

/// <summary>
/// 泛型
/// </summary>
/// <typeparam name="T"></typeparam>
public class BaseAccess<T> : Access where T : Access
{

}
/// <summary>
/// GenericsTest passes itself as T, which satisfies the constraint because it derives from Access
/// through BaseAccess.
/// </summary>
public class GenericsTest : BaseAccess<GenericsTest>
{

}
public class GravityScript : MonoBehaviour
{

    public Transform transformTarget;
    public ITest m_ITest;
    private float angle;
    // Use this for initialization
    void Start()
    {
        //字符串反转匹配
        string str = "某某某测试";
        char[] charstr = str.ToCharArray();
        System.Array.Reverse(charstr);
        charstr.ToString();
        str = new string(charstr);

        Debug.LogError(str);

        m_ITest = new ObjectTest();//抽象类不能实例化 接口约束 

             //接口是一种约束，同样也是一种协议     

        m_ITest.Test(str + ".................");
    }
    // Update is called once per frame
    void Update()
    {
        // Rotation that looks from this object toward transformTarget, which must be assigned for
        // Update to run.
        Quaternion dict = Quaternion.LookRotation(transformTarget.position - transform.position);

        Quaternion localRotation = transform.localRotation;

        // Slerp with t = Time.deltaTime closes a frame-rate-scaled fraction of the remaining angle
        // each frame, so the turn eases in instead of running at a fixed speed; at 60 fps about
        // 1/60 of the gap closes per frame.
        transform.localRotation = Quaternion.Slerp(localRotation, dict, Time.deltaTime);

        // Translate works in local space by default, so the object moves along its own z axis at 3
        // units per second while it turns.
        transform.Translate(0, 0, 3 * Time.deltaTime);
    }
}

/// <summary>
///  ObjectTest 实现 ITest 接口
/// </summary>
public class ObjectTest:  ITest
{
    public int  m_Count;

    public void Test(string str)
    {
        Debug.LogError(str);
    }
}

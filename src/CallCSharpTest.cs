using UnityEngine;

public class CallCSharpTest : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void test()
    {
        Debug.LogError("test!!!");
    }

    public  System.Action<string> action01 = (str) =>
    {
        Debug.LogError("test!!!" + str);
    };

    public  System.Action<string> action1_ = (str) =>
    {
        Debug.LogError(str);
    };

}

/*
 * On releasing A, calls TestMessage on this object's TestBase component, running any subclass
 * override.
 */
using UnityEngine;

public class CallAll : MonoBehaviour
{
    TestBase _testBase;

    void Start()
    {
        _testBase = GetComponent<TestBase>();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.A))
        {
            _testBase.TestMessage();
        }
    }
}

/*
 * Overrides TestMessage to run the empty base version and then log its own message.
 */
using UnityEngine;

public class TestInterface : TestBase
{
    public override void TestMessage()
    {
        base.TestMessage();

        Debug.LogError("这里是TestInterface");
    }
}

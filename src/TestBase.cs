/*
 * Base component whose empty virtual TestMessage lets subclasses supply their own behaviour.
 */
using UnityEngine;

public class TestBase : MonoBehaviour
{
    public virtual void TestMessage()
    {
       
    }
}

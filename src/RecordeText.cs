using UnityEngine;

/// <summary>
/// Holds a string set in the inspector; its methods do nothing.
/// </summary>
public class RecordeText : MonoBehaviour
{
    public string text;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void TestA()
    {
    }
}

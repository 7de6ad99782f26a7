using UnityEngine;
/// <summary>
/// Holds an inspector reference only; it has no behaviour.
/// </summary>
public class ChemistryTest : MonoBehaviour
{
    public GameObject target;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {


    }
}

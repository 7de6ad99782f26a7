/*
 * Logs this object's mesh bounds size on each axis multiplied by its local scale; parent scale is
 * not applied.
 */
using UnityEngine;

public class TestSize : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Vector3 size = this.gameObject.GetComponent<MeshFilter>().mesh.bounds.size;

        float xlength = size.x * this.transform.localScale.x;
        float ylength = size.y * this.transform.localScale.y;
        float zlenth = size.z * this.transform.localScale.z;
        Debug.LogError("xlength:" + xlength + "ylength:" + ylength +"zlength:" + zlenth);
    }
}

using UnityEngine;

/// <summary>
/// Keeps a two-point LineRenderer stretched between two objects, refreshed every frame so it
/// follows them while they move.
/// </summary>
public class Physics_Line : MonoBehaviour
{
    public GameObject startPoint;
    public GameObject endPoint;
    private LineRenderer line;

    // Start is called before the first frame update
    void Start()
    {
        line = transform.GetComponent<LineRenderer>();
        
    }

    // Update is called once per frame
    void Update()
    {
        // Writes indices 0 and 1 only, so the LineRenderer is expected to have two positions.
        line.SetPosition(0, startPoint.transform.position);
        line.SetPosition(1, endPoint.transform.position);
    }

    private void FixedUpdate()
    {

    }
}

/*
 * Logs how the Default layer converts to an index and to a bit mask. On each left click it casts a
 * ray from the main camera through the pointer, up to 100 units, against that layer only, and logs
 * the name of what it hits.
 */
using UnityEngine;

public class RayTest : MonoBehaviour
{
    void Start()
    {
        Debug.LogError("NameToLayer--" +LayerMask.NameToLayer("Default"));
        Debug.LogError("GetMask---" +LayerMask.GetMask("Default"));
        // Shows that GetMask equals one shifted left by the layer index; e.g. index 0 gives mask
        // 1.
        Debug.LogError("1 << LayerMask.NameToLayer---" +(1 << LayerMask.NameToLayer("Default")));
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            SendRay();
        }
    }

    private void SendRay()
    {
        Ray _ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        RaycastHit _info;

        bool _isRay = Physics.Raycast(_ray, out _info, 100, 1 << LayerMask.NameToLayer("Default"));

        Debug.DrawLine(_ray.origin, _info.point, Color.red);

        if (_isRay)
        {
            Debug.LogError(_info.collider.name);
        }

    }
}

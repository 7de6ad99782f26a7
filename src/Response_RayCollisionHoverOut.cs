/*
 * Sends a notice when the sibling RayCollisionHover reports flag 2. It subscribes on enable and
 * unsubscribes on disable, so a disabled component stays silent and re-enabling never subscribes
 * twice.
 */
using UnityEngine;

public class Response_RayCollisionHoverOut : SourecResponse
{
    private void OnEnable()
    {
        RayCollisionHover rayCollisionHover = GetComponent<RayCollisionHover>();
        if (rayCollisionHover != null)
        {
            rayCollisionHover.AddListener(MyAction);
        }
    }
    private void OnDisable()
    {
        RayCollisionHover rayCollisionHover = GetComponent<RayCollisionHover>();
        if (rayCollisionHover != null)
        {
            rayCollisionHover.RemoveListener(MyAction);
        }
    }
    private void MyAction(int flag)
    {
        if (flag == 2)
        {
            SendNotice();
        }
    }
}

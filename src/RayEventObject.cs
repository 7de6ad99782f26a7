/*
 * An object that reacts when CKRayMoveTarget's pointer ray hits it: RayEvent sends this object's
 * notice to its responses (the IResponse components gathered as by any SourecResponse).
 */
public class RayEventObject : SourecResponse
{
    public void RayEvent()
    {
        SendNotice();
    }
}

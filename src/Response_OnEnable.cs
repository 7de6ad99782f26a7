/*
 * Sends a notice on each enable. A nonzero once caps the count: once 1 fires only the first time.
 */
using UnityEngine;

public class Response_OnEnable : SourecResponse
{
    public ulong once = 0;
    public ulong countAction = 0;
    private void OnEnable()
    {
        if ( once >0 && countAction >= once)
        {
            return;
        }
        SendNotice();
        countAction++;
    }
}

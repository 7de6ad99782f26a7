/*
 * Sends this source's notice whenever the component or its GameObject becomes disabled.
 */
using UnityEngine;

public class Response_OnDisable : SourecResponse
{
    private void OnDisable()
    {
        SendNotice();
    }
}

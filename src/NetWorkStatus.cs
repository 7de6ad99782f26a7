/*
 * Whether the device has a network connection (Application.internetReachability).
 */
using UnityEngine;

public class NetWorkStatus : Singleton<NetWorkStatus>
{
    public bool GetNetStatus()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}

/*
 * Local data helpers: the platform's folder name in the resource server's paths
 * (AssetBundles/<platform>/..., Hotfix/<platform>/...).
 */
using UnityEngine;

public class LocalDBMgr
{
    public static string ToPlatformStr(RuntimePlatform platform)
    {
        switch (platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "IOS";
            default:
                return "Windows";
        }
    }
}

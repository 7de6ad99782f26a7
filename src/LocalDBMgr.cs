/*
 * Local data helpers: the platform's folder name in the resource server's paths
 * (AssetBundles/<platform>/..., Hotfix/<platform>/...).
 */
using UnityEngine;

public class LocalDBMgr
{
    // The local database folder (the editor-side copy of the hotfix files: LuaScripts, ...).
    public static string LocalDBPath
    {
        get { return Application.dataPath + "/LocalDB"; }
    }

    // Where the encrypted copies of the local database are written.
    public static string LocalDBEncryPath
    {
        get { return Application.dataPath + "/LocalDBEncry"; }
    }

    public static byte[] ReadBytes_Stream(string path)
    {
        using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, bytes.Length);
            return bytes;
        }
    }

    // Writes bytes to path, making its folder and replacing any file there.
    public static void ForceCopyFile_Stream(byte[] bytes, string path)
    {
        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
        using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write))
        {
            fs.Write(bytes, 0, bytes.Length);
        }
    }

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

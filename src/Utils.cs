/*
 * Static helpers for form checks, reflection-based copying, file listing, cache cleanup and
 * Android calls. ClearCache ties several of them together: it lists cached bundle and json files
 * with GetFilesList and can sum their size. It then empties the AssetBundles and Books folders
 * through ClearSpecialKnowleage, deletes the listed files and has CABManager unload all bundles.
 * The remaining methods stand alone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Debug = UnityEngine.Debug;
public static class Utils{

    /// <summary>
    /// Returns an empty string for a valid number and a user-facing message otherwise. The checks
    /// run in order: empty, then length 11, then pattern, so "123" gets the length message.
    /// </summary>
    public static string ChecckPhone(string phone)
    {
        if (phone == "")
        {
            return "手机号码不能为空";
        }
        else if(phone.Length != 11)
        {
            return "请输入完整的手机号码！";
        }
        else
        {
            // The pattern requires 11 digits starting with 1 and limits which second digit, and
            // for some ranges which third digit, may follow. CheckPhone uses the same pattern and
            // returns a bool.
            Regex regex = new Regex(@"^1(?:3\d|4[4-9]|5[0-35-9]|6[67]|7[013-8]|8\d|9\d)\d{8}$");
            if (regex.IsMatch(phone))
            {
                return "";
            }
            else
            {
                return "请输入正确的手机号码！";
            }
        }
    }


    public static bool CheckPhone(string s)
    {
        Regex regex = new Regex(@"^1(?:3\d|4[4-9]|5[0-35-9]|6[67]|7[013-8]|8\d|9\d)\d{8}$");
        if (regex.IsMatch(s))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Strings and value types are returned as they are. Any other object needs a parameterless
    /// constructor for Activator.CreateInstance.
    /// </summary>
    public static T DeepCopy<T>(T obj)
    {
        
        //如果是字符串或值类型则直接返回
        if (obj is string || obj.GetType().IsValueType) return obj;
        object retval = Activator.CreateInstance(obj.GetType());
        // Static fields are included, so each one is reassigned a copy of its own value.
        FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Static);
        foreach (FieldInfo field in fields)
        {
            // Each field is copied by recursing on its value. A field that fails to copy is
            // skipped and keeps the new instance's default.
            try { field.SetValue(retval, DeepCopy(field.GetValue(obj))); }
            catch { }
        }
        return (T)retval;
    }
    /// <summary>
    /// Checks only length and returns an empty string for 6 to 18 characters; IsTruePassword checks
    /// which characters are used.
    /// </summary>
    public static string CheckPassword(string password)
    {
        string strMsg = string.Empty;
        if (password.Length <= 0)
        {
            strMsg = "密码不能为空";
        }
        else if(password.Length<6 || password.Length >18)
        {
            strMsg = "密码长度为6~18位的字母或数字组成！";
        }
        return strMsg;
    }

    public static bool IsTruePassword(string password)
    {
        // The lookaheads need at least one letter and one digit, and the body allows only letters
        // and digits, 6 to 18 long: abc123 passes, abcdef fails.
        Regex regex = new Regex(@"^(?=.*?[a-zA-Z])(?=.*?[0-9])[a-zA-Z0-9]{6,18}$");
        return regex.IsMatch(password);
    }

    /// <summary>
    /// 读取文件.
    /// </summary>
    public static byte[] LoadFile(string fullPath)
    {
        if (File.Exists(fullPath))
        {
            using (FileStream fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                byte[] byteArray = new byte[fs.Length]; 
                // Reads the whole file in a single call into a buffer sized to it; the length is
                // cast to int.
                fs.Read(byteArray, 0, (int)fs.Length);
                fs.Flush();
				fs.Close();
                return byteArray;
            }
        }
        else
        {
            Debug.Log("LoadFile-->文件不存在：" + fullPath);
            return null;
        }
    }



    /// <summary>
    /// 从url中获取文件名
    /// </summary>
    public static string GetFileNameFromUrl(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            Debug.LogError("GetFileNameFromUrl--->提供的url为空");
            return string.Empty;
        }

        if (url.IndexOf("//") == -1)
        {
            Debug.LogError("GetFileNameFromUrl--->url地址中不包含//,不是有效的url地址:" + url);
            return string.Empty;
        }

        int leftIndex = url.LastIndexOf("/");
        return url.Substring(leftIndex + 1);
    }

    
    public static List<string> GetFilesList(string inputPath, string[] fileTypes, bool returnWhenFind = false)
    {
        DirectoryInfo m_Dir = new DirectoryInfo(inputPath);

        List<string> lstFilesPath = new List<string>();
        // Each pattern gets its own walk, so a file matching two patterns is listed twice.
        for (int i = 0; i < fileTypes.Length; ++i)
        {
            GetFiles(m_Dir, fileTypes[i], lstFilesPath, returnWhenFind);
        }

        return lstFilesPath;
    }


    public static List<string> GetFiles(string path)
    {
        List<string> _result = new List<string> ();
 
        if (Directory.Exists(path))
        {
            //创建实例
            DirectoryInfo dir = new DirectoryInfo(path);
            //搜索文件
            FileInfo[] fileinfo = dir.GetFiles("*",SearchOption.AllDirectories);
            Debug.Log(fileinfo.Length);
            for (int i = 0; i < fileinfo.Length; i++)
            {
                // The result holds the containing folder of each non-.meta file, once per file, so
                // a folder with three files appears three times.
                if (!fileinfo[i].Name.EndsWith(".meta"))
                {
                    Debug.Log("Name:" + fileinfo[i].Name);
                    Debug.Log("FullName:" + fileinfo[i].FullName);
                    Debug.Log("DirectoryName:" + fileinfo[i].DirectoryName);
                    if (fileinfo[i].DirectoryName != null)
                    {
                        _result.Add(fileinfo[i].DirectoryName);
                    }
                }
            }
        }
        
        return _result;
    }

    public static void GetFiles(DirectoryInfo directory, string pattern, List<string> result, bool returnWhenFind = false)
    {
        if (directory.Exists)
        {
            //在指定目录及子目录中查找文件
            bool IsFind = false;
            try
            {
                // Only errors while listing this folder's files are caught and logged;
                // GetDirectories below is outside the try.
                foreach (FileInfo file in directory.GetFiles(pattern))
                {
                    result.Add(file.FullName + "");
                    IsFind = true;
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("ListFiles--->" + e.Message);
            }

            // returnWhenFind can stop descent only at the top folder. Recursive calls pass false,
            // so subfolders are always searched in full.
            if (returnWhenFind && IsFind)
            {
                return;
            }

            //遍历文件夹
            foreach (DirectoryInfo childDir in directory.GetDirectories())
            {
                GetFiles(childDir, pattern, result, false);
            }
        }
    }

    public static float GetMax(float a, float b, float c)
    {
        return Math.Max(Math.Max(a, b), c);
    }

    public static void Quit()
    {
        Singleton<EventMgr>.GetInst().EventTrigger((int)eEventID.MAINDOOR_QUIT);
        Singleton<PostMgr>.GetInst().EndReadBook(CUserInfoManager.instance.m_CurrKID,null);
        Screen.orientation = ScreenOrientation.Portrait;
        // Calls BackActivity on the current Android activity after the quit event, the
        // end-of-reading report and the switch to portrait.
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("BackActivity"); // 调用安卓里的方法
    }

    public static void UVibrator(long[] mpattern, int index)
    {
        AndroidJavaClass ajc = new AndroidJavaClass("uni.UNI550ECD7.SimpleUtil");

        AndroidJavaClass activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ac = activity.GetStatic<AndroidJavaObject>("currentActivity");
        // Passes the pattern, the index and the current activity to a static Java method.
        ajc.CallStatic("UnityVibrator", mpattern, index, ac);
    }

    /// <summary>
    /// 清理知识点
    /// </summary>
    public static void ClearSpecialKnowleage(string[] filePath)
    {
        for (int j = 0; j < filePath.Length; j++)
        {
            string fullPath = Application.persistentDataPath + "/" + filePath[j];

            if (Directory.Exists(fullPath))
            {
                try
                {
                    // Only subfolders are deleted; files sitting directly in each folder stay. An
                    // error stops the remaining subfolders of that folder, but the next path is
                    // still processed.
                    foreach (string dir in Directory.GetDirectories(fullPath))
                    {
                        Directory.Delete(dir, true);  //删除文件夹
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                }
            }

        }

    }

    public static float ClearCache(bool returnMsize = false)
    {
        float Msize = 0;
        // The list is taken before any deletion, so the size below covers everything about to be
        // removed.
        List<string> filePathList = Utils.GetFilesList(Application.persistentDataPath, new string[] { "*.unity3d", "*.assetbundle", "*.json" });
        
        if (returnMsize && filePathList != null && filePathList.Count > 0)
        {
            int total = 0;
            for (int i = 0;i < filePathList.Count; i++)
            {
                // The size comes from reading each file fully, and the int total holds up to
                // 2,147,483,647 bytes.
                var fileBytes = File.ReadAllBytes(filePathList[i]);
                total += fileBytes.Length;

            }
            // Converts bytes to megabytes: 3,145,728 bytes gives 3.0.
            Msize = total / 1024f / 1024f;
        }

        // Deleting these folders may already remove some listed files, which is why the loop below
        // checks File.Exists.
        Utils.ClearSpecialKnowleage(new string[] { "AssetBundles", "Books" });


        if (filePathList != null && filePathList.Count > 0)
        {
            for (int i = 0; i < filePathList.Count; i++)
            {
                if (File.Exists(filePathList[i]))
                {
                    File.Delete(filePathList[i]);
                }
                VLog.Log("清理：" + filePathList[i]);
            }
            // Bundles are unloaded only when at least one file was listed.
            CABManager.instance.UnloadAllAssetBundles();
        }

        // Returns 0 unless returnMsize was true and files were found.
        return Msize;
    }
}

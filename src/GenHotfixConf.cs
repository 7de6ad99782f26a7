/*
 * Builds the hot-update manifest for one lesson and writes it as UTF-8 JSON to exportFileName_
 * under LocalDBMgr.LocalDBPath. The lesson key comes from the export file name. Every directory in
 * hotfixDirs_ is walked, and each file is recorded under its relative path as [md5Hex, byteCount].
 * AssetBundles directories are narrowed to the lesson subfolder and to the platform folder, and
 * their recursion follows recusiveAB_. LuaScripts is read from the encrypted root when
 * isEncryLuaScripts_ is set.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;
using System.Linq;

public class GenHotfixConf : MonoBehaviour
{
    public RuntimePlatform platform_;
    public string exportFileName_;
    public List<string> hotfixDirs_;
    public bool recusiveAB_ = true;
    public bool isKnowledgePoint_ = true;
    public string book_ = "";
    public bool isEncryLuaScripts_ = false;

    public void GenHotfix()
    {
        JsonData data = new JsonData();
        string kpoint = "";

        // Without a book the lesson file is the third path segment, with a book the fourth;
        // "a/b/vhotfix_x.json" yields "vhotfix_x".
        if (string.IsNullOrEmpty(book_))
        {
            kpoint = exportFileName_.Split('/')[2].Split('.')[0];
        }
        else{
            kpoint = exportFileName_.Split('/')[3].Split('.')[0];
        }

        // Substring drops as many characters as "vhotfix_" has without checking them, so
        // "vhotfix_x" becomes "x".
        kpoint = kpoint.Substring("vhotfix_".Length);
        Debug.LogError("kpoint " + kpoint);
        var platformStr = LocalDBMgr.ToPlatformStr(platform_);
        data["kpoint"] = kpoint;
        for (int i = 0; i < hotfixDirs_.Count; ++i)
        {
            var dir = hotfixDirs_[i];
            var actualDir = dir;
            string actualPlatformStr = null;
            // The platform string becomes the top-level folder filter, so only
            // AssetBundles/kpoint/<platform> is entered among the subfolders.
            if (actualDir.Contains("AssetBundles"))
            {
                actualDir = string.Format("{0}/{1}", actualDir, kpoint);
                actualPlatformStr = platformStr;
            }

            // Directories without "AssetBundles" in their name are always walked recursively.
            var recursive = true;
            if (dir.Contains("AssetBundles"))
            {
                recursive = recusiveAB_;
            }

            var actualTotalPath = TotalPath(actualDir);
            // This needs an exact match with "LuaScripts", not just a substring.
            if (dir == "LuaScripts" && isEncryLuaScripts_)
            {
                actualTotalPath = EncryTotalPath(dir);
            }

            // Setting the type marks the entry as a JSON object before any file is added to it.
            JsonData files = new JsonData();
            files.SetJsonType(JsonType.Object);

            Debug.LogError("totalDir-------:" + actualTotalPath);
            // Passing the root as both paths measures relative names from it; true skips .meta
            // files.
            SearchEachFile_Editor(actualTotalPath, actualTotalPath, (relativeFilename, fileData) =>
            {
                if (dir.Contains("AssetBundles"))
                {
                    // With root AssetBundles/k, the file "<platform>/a.ab" is keyed
                    // "k/<platform>/a.ab".
                    relativeFilename = string.Format("{0}/{1}", kpoint, relativeFilename);
                }
                string md5 = CalMD5HashString(fileData);
                var byteCnt = fileData.Length;

                JsonData arr = new JsonData();
                arr.Add(md5);
                arr.Add(byteCnt);
                files[relativeFilename] = arr;
                Debug.LogError(string.Format("{0}:{1}", relativeFilename, md5));
                Debug.LogError("byteCnt" + byteCnt);
            }, true, recursive, actualPlatformStr);
            // The key is the configured dir string, not the lesson-extended actualDir.
            data[dir] = files;
        }

        Debug.LogError("热更配置:" + data.ToJson());
        LocalDBMgr.ForceCopyFile_Stream(System.Text.Encoding.UTF8.GetBytes(data.ToJson()), TotalPath(exportFileName_));

    }

    public static string TotalPath(string path)
    {
        return string.Format("{0}/{1}", LocalDBMgr.LocalDBPath, path);
    }

    public static string EncryTotalPath(string path)
    {
        return string.Format("{0}/{1}", LocalDBMgr.LocalDBEncryPath, path);
    }

    /// <summary>
    /// In recursive mode a path that is not a directory is handled as a file; for a directory, each
    /// entry is recursed into. onlyFolderName filters subfolders only at the first level, because
    /// the recursive call passes null. In non-recursive mode only files directly inside fromPath
    /// are reported, and onlyFolderName is not consulted.
    /// </summary>
    public static void SearchEachFile_Editor(string staticFromPath, string fromPath, System.Action<string, byte[]> onReadFile,
     bool withoutMeta = false, bool recursive = true, string onlyFolderName = null)
    {
        if (recursive)
        {
            if (!Directory.Exists(fromPath))
            {
                if (!File.Exists(fromPath))
                {
                    return;
                }
                FileInfo file = new FileInfo(fromPath);
                if (withoutMeta && file.Extension == ".meta")
                {
                    return;
                }
                Debug.LogError("fromPath - " + fromPath + " - staticFromPath.Length " + staticFromPath.Length);
                // fromPath must begin with staticFromPath plus one separator: root "R" with
                // "R/dir/f.txt" gives "dir/f.txt".
                string relativeFilename = fromPath.Substring(staticFromPath.Length + 1);
                relativeFilename = relativeFilename.Replace('\\', '/');
                var data = LocalDBMgr.ReadBytes_Stream(fromPath);
                onReadFile(relativeFilename, data);
                return;
            }

            DirectoryInfo direction = new DirectoryInfo(fromPath);
            FileSystemInfo[] files = direction.GetFileSystemInfos();

            for (int i = 0; i < files.Length; i++)
            {
                // Plain files at this level pass the filter; only directories with a different
                // name are skipped.
                if (!string.IsNullOrEmpty(onlyFolderName) && Directory.Exists(files[i].FullName) && files[i].Name != onlyFolderName)
                {
                    Debug.LogError("file.Name - " + files[i].Name);
                    continue;
                }

                SearchEachFile_Editor(staticFromPath, files[i].FullName, onReadFile, withoutMeta, recursive, null);
            }
        }
        else
        {
            DirectoryInfo direction = new DirectoryInfo(fromPath);
            FileSystemInfo[] files = direction.GetFileSystemInfos();

            for (int i = 0; i < files.Length; i++)
            {
                var path = files[i].FullName;
			    if( !Directory.Exists(path))
                {
                    FileInfo file = new FileInfo(path);
                    if(withoutMeta)
                    {
                        if(file.Extension == ".meta"){
                            continue;
                        }
                    }
					string relativeFilename = path.Substring(staticFromPath.Length + 1);
					relativeFilename = relativeFilename.Replace('\\', '/');
					var data = LocalDBMgr.ReadBytes_Stream(path);
					onReadFile(relativeFilename, data);
                }
            }
        }
    }

    /// <summary>
    /// The 16-byte digest becomes 32 lowercase hex characters; "x2" pads each byte, so 0x0a becomes
    /// "0a".
    /// </summary>
    public static string CalMD5HashString(byte[] data)
    {
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] md5Data = md5.ComputeHash(data);
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for(int i = 0, len = md5Data.Length; i < len ; ++i)
        {
            sb.Append(md5Data[i].ToString("x2"));
        }
        return sb.ToString();
    }
}

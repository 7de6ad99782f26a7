/*
 * File-system helpers: reading a whole file into memory, taking the last segment of a URL as a
 * file name, and collecting file paths that match wildcard patterns. GetFilesList runs one
 * recursive GetFiles walk per pattern into a shared result list. Errors while listing a folder's
 * files are logged and skipped, so the result may be incomplete.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class FileHelper
{  
    /// <summary>
    /// 读取文件,通过完整文件路径
    /// </summary>
    /// <param name="fullPath"></param>
    /// <returns></returns>
    public static byte[] LoadFile(string fullPath)
    {
        // A missing file is logged and gives null, not an empty array.
        if (!File.Exists(fullPath))
        {
            Debug.Log("LoadFile-->文件不存在：" + fullPath);
            return null;
        }

        using (FileStream files = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            // The buffer is sized to the stream length and filled with a single Read call.
            byte[] bytes = new byte[files.Length];
            files.Read(bytes, 0, (int)files.Length);
            files.Flush();
            files.Close();
            return bytes;
        }
    }

    /// <summary>
    /// 从url文件路径获取文件名称
    /// 文件名称不包括路径
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static string GetFileNameFromUrl(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            Debug.LogError("GetFileNameFromUrl--->提供的url为空");
            return string.Empty;
        }
        

        //检查url是否有效的url地址
        //url应该是类似:http://127.0.0.1:4869/files/unitydata/ab/windows/computer.u3d
        //这种合法的url,如果不含有//则认为不是合法url
        if (url.IndexOf("//") == -1)
        {
            Debug.LogError("GetFileNameFromUrl--->url地址中不包含//,不是有效的url地址:" + url);
            return string.Empty;
        }

        //结构url  用最后一个/截断保留后面部分,注意用string.Empty
        //比如url为 http://127.0.0.1:4869/files/ab/win/computer.u3d,则返回值为computer.u3d
        var startIndex = url.LastIndexOf("/");
        // Everything after the last slash is returned, so a URL ending in a slash gives an empty
        // string.
        return url.Substring(startIndex + 1);
    }


    /// <summary>
    /// 查找某些类型的文件
    /// 查找单个文件夹时发生的异常会被忽略,
    /// 因此这里可能会丢失某个文件的查找
    /// </summary>
    /// <param name="inputPath"></param>
    /// <param name="fileTypes"></param>
    /// <param name="returnWhenFind"></param>
    /// <returns></returns>
    public static List<string> GetFilesList(string inputPath, string[] fileTypes, bool returnWhenFind = false)
    {
        DirectoryInfo di = new DirectoryInfo(inputPath);
        List<string> filesList = new List<string>();
        // Patterns are searched one after another, so a file that matches two patterns is added
        // twice; for example, *.u3d and *.* both list computer.u3d.
        for (int i = 0; i < fileTypes.Length; i++)
        {
            GetFiles(di, fileTypes[i], filesList, returnWhenFind);
        }

        return filesList;
    }

    /// <summary>
    /// 递归查找某个文件夹下的所有文件
    /// 查找的时候可以使用*.*这样的选项
    /// 查找当前文件夹文件时的异常会被记录并忽略
    /// </summary>
    /// <param name="directory"></param>
    /// <param name="pattern"></param>
    /// <param name="result"></param>
    public static void GetFiles(DirectoryInfo directory, string pattern, List<string> result, bool returnWhenFind = false)
    {
        if (directory.Exists)
        {
            // This marks whether this folder itself listed any file. Only that, not matches in
            // subfolders, decides the early return below.
            var filesList = false;
            try
            {
                var files = directory.GetFiles(pattern);
                foreach (var file in files)
                {
                    result.Add(file.FullName.ToString());
                    filesList = true;
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarning("ListFiles--->" + ex.Message);
            }
            //允许提前返回
            if (returnWhenFind && filesList)
                return;
            //获取所有子文件夹并且进行递归
            var subDir = directory.GetDirectories();
            // Only the file listing sits in the try block, so an exception from GetDirectories
            // above is not caught here and reaches the caller.
            foreach (var v in subDir)
            {
                //不允许提前返回
                GetFiles(v, pattern, result);
            }
        }
    }
}

/*
 * Hashes a file's bytes with MD5 into a 32-character lowercase hex string. On any error, such as a
 * missing file, it logs and returns null.
 */
using System.Security.Cryptography;
using System;
using System.IO;
using UnityEngine;

public class MD5Helper
{
    /// <summary>
    /// 对单个文件生成Md5 摘要信息
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public static string BuildFileMd5(string filename)
    {
        string result = null;
        try
        {
            using (var fs = File.OpenRead(filename))
            {
                var md5 = System.Security.Cryptography.MD5.Create();//实例化一个md5对像
                result = FormatMD5(md5.ComputeHash(fs));
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
        return result;
    }

    public static string FormatMD5(byte[] data)
    {
        // BitConverter gives "AB-01" for the bytes 0xAB, 0x01, and removing dashes and lowering
        // case yields "ab01".
        return BitConverter.ToString(data).Replace("-", "").ToLower();
    }
}

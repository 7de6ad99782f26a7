/*
 * Exercises file slicing and a simple event. Awake keeps the first instance in instance and
 * subscribes ShowText to OnTestCilcked, which Update raises on the A key. Start lists the files in
 * a fixed directory and slices each one in two ways, through PostMgr.FileSlice and through
 * AuthGetFileSliceData, in chunks of up to 1000000 bytes. It then logs the summed chunk lengths of
 * both results for comparison.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using System;
using System.Linq;
using UnityEngine;

public class TestCode : MonoBehaviour
{
    public static TestCode instance;

    public event Action  OnTestCilcked;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        OnTestCilcked += ShowText;
    }

    void Start()
    {
        string filePath = "C:/Users/Administrator/Desktop/呵呵/111";

        List<byte[]> fileBytes = new List<byte[]>();
        List<byte[]> fileBytes2 = new List<byte[]>();

        // Each pass overwrites both lists, so the sums below cover only the last file; with no
        // files or a missing directory both lists stay empty and 0 is logged.
        foreach (var item in FileTest(filePath))
        {
            fileBytes = PostMgr.FileSlice(AuthGetFileData(item), 1000000);
            fileBytes2 = AuthGetFileSliceData(item, 1000000);
        }

        //文件大小
        int Size = 0;
        int Size2 = 0;


        foreach (var item in fileBytes)
        {
            Size += item.Length;
        }

        foreach (var item in fileBytes2)
        {
            Size2 += item.Length;
        }


        Debug.LogError("Size大小(byte)：" + Size);
        Debug.LogError("Size2大小(byte)：" + Size2);
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.A))
        {
            // The null check skips raising the event when no handler is attached.
            if (OnTestCilcked != null)
                OnTestCilcked();
        }
    }

    /// <summary>
    /// 这里是泛型 传入一个结构体
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="par"></param>
    public void TestT<T>(T par) where T : struct
    {
        
    }

    public void ShowText()
    {
        Debug.LogError("这只是测试");
    }

    /// <summary>
    /// 获取指定路径的文件
    /// </summary>
    /// <param name="path">指定的文件目录</param>
    List<string> FileTest(string path)
    {
        List<string> listFiles = new List<string>();

        Debug.LogError("File.Exists(path)" + Directory.Exists(path));

        // A missing directory yields an empty list; only files directly inside the directory are
        // taken, not those in subdirectories.
        if (Directory.Exists(path))
        {
            DirectoryInfo dir = new DirectoryInfo(path);

            FileInfo[] fis = dir.GetFiles();

            foreach (var item in fis)
            {
                Debug.LogError(item.FullName);

                listFiles.Add(item.FullName);
            }
        }
        return listFiles;
    }

    private byte[] AuthGetFileData(string fileUrl)
    {
        FileStream fs = new FileStream(fileUrl, FileMode.Open, FileAccess.Read);
        // Sizes the buffer to the whole file and reads it in one call.
        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, bytes.Length);
        fs.Close();
        return bytes;
    }

    /// <summary>
    /// 文件切片
    /// </summary>
    /// <param name="fileUrl">文件路径url</param>
    /// <param name="maxsize">每个文件切片的最大大小</param>
    /// <returns></returns>
    private List<byte[]> AuthGetFileSliceData(string fileUrl, int maxsize)
    {
        FileStream fs = new FileStream(fileUrl, FileMode.Open, FileAccess.Read);
        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, bytes.Length);
        fs.Close();

        // A file no larger than maxsize comes back as one chunk holding the full array, which also
        // covers an empty file.
        if (bytes.Length <= maxsize)
        {
            return new List<byte[]>()
            {
                bytes
            };
        }

        List<byte[]> allBytes = new List<byte[]>();

        int bytesLen = bytes.Length;

        //创建的list个数
        int listNum = bytesLen / maxsize;

        //最后一个list的大小
        int endListSize = bytesLen - listNum * maxsize;

        // Example: 2500000 bytes with maxsize 1000000 give listNum 2 and endListSize 500000, so
        // two full chunks plus a 500000-byte tail; exactly 2000000 bytes give two chunks and no
        // tail.
        for (int i = 0; i < listNum; i++)
        {
            allBytes.Add(new byte[maxsize]);
        }

        if (endListSize > 0)
        {
            allBytes.Add(new byte[endListSize]);
        }

        //唯一的指针
        int srcIndex = 0;

        // srcIndex carries across chunk boundaries, so the chunks are filled in order and together
        // copy every source byte exactly once.
        for (int i = 0; i < allBytes.Count; i++)
        {
            byte[] item = allBytes[i];
            for (int j = 0; j < item.Length; j++)
            {
                item[j] = bytes[srcIndex];
                srcIndex++;
            }
        }

        Debug.LogError(string.Format("共切分为{0}块,最后一块的大小为{1}", allBytes.Count, endListSize));

        return allBytes;
    }

}

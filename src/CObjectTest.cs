/*
 * Allocates Transforms from a pool and logs the results of small stack and queue exercises. Start
 * sets up the pool from m_Tran and fills _CreatList through Create. It then passes Wait a
 * three-second callback that rebuilds a reversed string through a stack and joins strArray through
 * a queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CObjectTest : MonoBehaviour
{
    public GameObject m_ContainerParent;

    public GameObject m_Pool;

    public Transform m_Tran;

    private ObjectPoolSystem.CObjectPoolManager<Transform> m_Transform;

    public List<Transform> _CreatList = new List<Transform>();

    private int m_width;

    private int m_height;

    Stack<char> stackTest = new Stack<char>();

    Queue<string> queueTest = new Queue<string>();

    private string[] strArray = { "你好", "这是", "队列" };

    private char[] newChar;

    // Start is called before the first frame update
    void Start()
    {
        m_Transform = new ObjectPoolSystem.CObjectPoolManager<Transform>();
        m_Transform.InitPool(m_Tran, 16, 64, m_ContainerParent.transform, "_PoolParent");

        Create();

        //屏幕分辨率
        Debug.LogError("m_width--" + m_width+ "--m_height" + m_height);

        string str = "示例公司";

        char[] strchar = str.ToCharArray();

        Array.Reverse(strchar);
        this.Wait(3f, () => {

            Debug.LogError("3秒了");

            foreach (char item in strchar)
            {
                // The chars are already reversed, and popping returns them last-in first-out, so
                // newChar comes out in the string's original order.
                stackTest.Push(item);
            }
            int count = stackTest.Count;
            newChar = new char[count];

            for (int i = 0; i < count; i++)
            {
                newChar[i] = stackTest.Pop();

            }
            for (int i = 0; i < strArray.Length; i++)
            {
                queueTest.Enqueue(strArray[i]);
            }

            StringBuilder stringBuilder = new StringBuilder();

            // The queue is first-in first-out, so the pieces are joined in strArray order.
            for (int i = 0; i < strArray.Length; i++)
            {
                stringBuilder.Append(queueTest.Dequeue());
            }

            Debug.LogError("栈----" + new string(newChar));
            Debug.LogError("队列----" + stringBuilder);
        });

    }
    void Create()
    {
        Debug.LogError(_CreatList.Count);
        // Tops the list up to five entries: with 2 already present, 3 are allocated and parented
        // under m_Pool; with more than five, nothing happens.
        if (_CreatList.Count <= 5)
        {
            int i = _CreatList.Count;
            for (int j = 0; j < 5 - i; j++)
            {
                Transform trans = m_Transform.Allocate();
                trans.SetParent(m_Pool.transform);
                _CreatList.Add(trans);
            }
        }
    }
    void FreePool()
    {
        // Frees entries from index 0 up to Count - 4, which leaves the last three.
        for (int i = 0; i < _CreatList.Count - 3; i++)
        {
            Transform trans = _CreatList[i];
            m_Transform.Free(trans);
            
        }
    }
}

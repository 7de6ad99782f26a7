/*
 * Logs every k-number combination from 1 to n. Answer backtracks by pushing each candidate from
 * startIndex upward, recursing with the next start and popping it again, and saves a copy once the
 * stack holds k numbers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


/// <summary>
/// github 77 组合
/// 给定两个整数 n 和 k，返回范围 [1, n] 中所有可能的 k 个数的组合。
/// </summary>
public class UnityChallengeAuestion : MonoBehaviour
{
    [Range(0, 30)]
    public int n;
    public int k;
    List<List<int>> resultList = new List<List<int>>();

    Stack<int> resultStack = new Stack<int>();

    private void Start()
    {
        Answer(1, resultStack, resultList);

        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < resultList.Count; i++)
        {
            stringBuilder.Clear();
            List<int> zooMorning = new List<int>();
            // A list built from a stack puts the top first, so it is read backwards to print in
            // ascending order; e.g. n = 4, k = 2 prints six results, starting with 1 2.
            for (int j = resultList[i].Count - 1;j >= 0; j--)
            {
                stringBuilder.Append(resultList[i][j] + " ");
            }
            Debug.LogError("结果：[ " + stringBuilder + "]");
        }
    }

    void Answer(int startIndex, Stack<int> tempStack, List<List<int>> tempList)
    {
        if (tempStack.Count == k)
        {
            tempList.Add(new List<int>(tempStack));
            return;
        }
        for (int i = startIndex; i <= n; i++)
        {
            tempStack.Push(i);
            Answer(i + 1, tempStack, tempList);
            tempStack.Pop();
        }
    }
}

/*
 * Small algorithm routines; Start only logs the sentence-reordering result for a sample input.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using UnityEngine;

public class TestDemo : MonoBehaviour
{
    void Start()
    {
        Debug.LogError(SortSentence("is2 sentence4 This1 a3"));

        Stack<int> stack = new Stack<int>();

    }

    void Update()
    {
        
    }

    /// <summary>
    /// 统计 n 的二进制表示中 1 的个数（汉明重量）
    /// </summary>
    /// <param name="n"></param>
    /// <returns></returns>
    public int HammingWeight(uint n)
    {
        int count = 0;
        // Counts the '1' characters (code 49) in the base-2 string; e.g. 11 becomes 1011, which
        // gives 3.
        string str = System.Convert.ToString(n, 2);
        char[] chars = str.ToCharArray();
        foreach (var temp in chars)
        {
            if (temp == 49)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// 搜索插入位置
    /// </summary>
    /// <param name="nums"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public int SearchInsert(int[] nums, int target)
    {
        // nums must be non-empty and sorted ascending. The answer is the first index whose value
        // is >= target; e.g. [1, 3, 5, 6] with 2 gives 1, and a target above the last value gives
        // Length.
        if (target > nums[nums.Length - 1])
        {
            return nums.Length;
        }
        for (int i = 0; i < nums.Length; i++)
        {
            if (target <= nums[i])
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// 136 只出现一次的数字，使用set集合 添加这个数字如果可以就移除
    /// </summary>
    /// <param name="nums"></param>
    /// <returns></returns>
    public int SingleNumber(int[] nums)
    {
        HashSet<int> set = new HashSet<int>();
        for (int i = 0; i < nums.Length; i++)
        {
            // A second occurrence fails Add and removes the number, so only values seen an odd
            // number of times remain; First throws if the set ends up empty.
            if (!(set.Add(nums[i])))
            {
                set.Remove(nums[i]);
            }
        }
        return set.First();
    }
    /// <summary>
    /// 1859 我的思路是先用数组将字符进行分割，再取每个单词的最后一位，把对应的单词按照最后一位对应的顺序放在数组的对应的位置
    /// 最后将数组遍历再次添加到一个字符串里面，由于字符是以空白符作为分割，所以每次添加的时候自动添加一个空格，最后输出字符串
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public string SortSentence(string s)
    {
        string[] strs = s.Split(' ');
        string[] strsList = new string[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            // The last character must be a digit 1..9 giving the 1-based position, and Replace
            // then strips every occurrence of that digit from the word; e.g. is2 sentence4 This1
            // a3 becomes This is a sentence.
            int index = int.Parse(strs[i][strs[i].Length - 1].ToString()) - 1;
            strsList[index] = strs[i];
            strsList[index] = strsList[index].Replace((index + 1).ToString(), "");
        }
        string newStr = "";
        for (int i = 0; i < strsList.Length; i++)
        {
            newStr += strsList[i] + " ";
        }
        return newStr.TrimEnd();
    }
}

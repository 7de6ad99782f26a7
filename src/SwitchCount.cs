/*
 * Serializable counter that TryOn lowers by one and TryOff raises by one, each returning the new
 * value.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SwitchCount
{
    public int count = 0;

    public int TryOn()
    {
        count -= 1;// 这边是为了运算，一次-1，一次就+1，一般设置为0开始或者反过来
        return count;
    }

    public int TryOff()
    {
        count += 1;
        return count;
    }
}

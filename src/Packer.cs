/*
 * Packs several values, each clamped to 0..1, into one integer bit field returned as a float. Each
 * value is scaled to its channel's maximum and floored, so 1 maps to the top code and anything
 * below one step maps to 0. Every layout uses 24 bits, which is the largest range of integers a
 * float stores exactly, so the packed value survives the conversion.
 */
using UnityEngine;

/// <summary>
/// 将多个0~1的数值打包进一个float
/// </summary>
public static class Packer
{
    /// <summary>
    /// 四个通道，每个通道6位精度
    /// </summary>
    public static float ToFloat(float x, float y, float z, float w)
    {
        x = Mathf.Clamp01(x);
        y = Mathf.Clamp01(y);
        z = Mathf.Clamp01(z);
        w = Mathf.Clamp01(w);

        // Example: x = 1 and w = 0.5 give 63 + (31 << 18) = 8126527.
        int packed = (Mathf.FloorToInt(w * 63f) << 18)
                   + (Mathf.FloorToInt(z * 63f) << 12)
                   + (Mathf.FloorToInt(y * 63f) << 6)
                   + Mathf.FloorToInt(x * 63f);
        return packed;
    }

    /// <summary>
    /// Forwards to the four-channel version, with w in the highest bits.
    /// </summary>
    public static float ToFloat(Vector4 factor)
    {
        return ToFloat(Mathf.Clamp01(factor.x), Mathf.Clamp01(factor.y), Mathf.Clamp01(factor.z), Mathf.Clamp01(factor.w));
    }

    /// <summary>
    /// 三个通道，每个通道8位精度
    /// </summary>
    public static float ToFloat(float x, float y, float z)
    {
        x = Mathf.Clamp01(x);
        y = Mathf.Clamp01(y);
        z = Mathf.Clamp01(z);

        int packed = (Mathf.FloorToInt(z * 255f) << 16)
                   + (Mathf.FloorToInt(y * 255f) << 8)
                   + Mathf.FloorToInt(x * 255f);
        return packed;
    }

    /// <summary>
    /// 两个通道，每个通道12位精度
    /// </summary>
    public static float ToFloat(float x, float y)
    {
        x = Mathf.Clamp01(x);
        y = Mathf.Clamp01(y);

        int packed = (Mathf.FloorToInt(y * 4095f) << 12)
                   + Mathf.FloorToInt(x * 4095f);
        return packed;
    }
}

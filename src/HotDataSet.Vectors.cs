/*
 * The rest of HotDataSet: vectors written as numbers separated by spaces or commas, optionally in
 * parentheses ("(1, 2, 3)", "1 2 3"). Like GetFloat, an absent key leaves the value untouched.
 */
using UnityEngine;

public partial class HotDataSet
{
    static readonly char[] m_VectorSeparators = { ' ', ',', '(', ')', '\u00A0' };

    public bool GetVector3(string key, ref Vector3 vec)
    {
        var str = GetStr(key);
        float[] vals = new float[3];
        // Only a full set of numbers changes vec; with too few it stays as it was and false is
        // returned, and numbers after the last needed one are ignored.
        if (str != null && ParseFloats(str, vals))
        {
            vec = new Vector3(vals[0], vals[1], vals[2]);
            return true;
        }
        return false;
    }

    public bool GetVector4(string key, ref Vector4 vec)
    {
        var str = GetStr(key);
        float[] vals = new float[4];
        if (str != null && ParseFloats(str, vals))
        {
            vec = new Vector4(vals[0], vals[1], vals[2], vals[3]);
            return true;
        }
        return false;
    }

    /// <summary>
    /// For each slot, PassChar moves i, then the number runs up to the next separator and is
    /// parsed. Example "(1, 2, 3)": reads "1", then "2", then "3".
    /// </summary>
    bool ParseFloats(string str, float[] vals)
    {
        int i = 0;
        for (int n = 0; n < vals.Length; n++)
        {
            i = PassChar(str, i, m_VectorSeparators);
            int end = i;
            while (end < str.Length && System.Array.IndexOf(m_VectorSeparators, str[end]) < 0)
            {
                end++;
            }
            // An empty run rejects the whole string; a run that is not a number makes float.Parse
            // throw instead.
            if (end == i)
            {
                return false;
            }
            vals[n] = float.Parse(str.Substring(i, end - i));
            i = end;
        }
        return true;
    }
}

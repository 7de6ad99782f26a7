/*
 * Binds GetOpenFileName and GetSaveFileName from the Windows Comdlg32.dll through P/Invoke. The
 * OpenFileName structure is marshalled in and out, so the chosen path comes back in it.
 * GetOpenFileName1 and GetSFN simply forward to these calls.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class WindowDll
{
    [DllImport("Comdlg32.dll", SetLastError = true, ThrowOnUnmappableChar = true, CharSet = CharSet.Auto)]
    public static extern bool GetOpenFileName([In, Out] OpenFileName ofn);

    [DllImport("Comdlg32.dll", SetLastError = true, ThrowOnUnmappableChar = true, CharSet = CharSet.Auto)]
    public static extern bool GetSaveFileName([In, Out] OpenFileName ofn);

    public static bool GetOpenFileName1([In, Out] OpenFileName ofn)
    {
        return GetOpenFileName(ofn);
    }

    public static bool GetSFN([In, Out] OpenFileName ofn)
    {
        return GetSaveFileName(ofn);
    }
}

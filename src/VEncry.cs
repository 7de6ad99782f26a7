/*
 * The app's own Lua script encryption. No decoder is written here: IsEncry recognises no data, so
 * scripts are read as they are.
 */
public class VEncry
{
    public static bool IsEncry(byte[] data, int key)
    {
        return false;
    }

    public static byte[] _Decry(byte[] data, int key)
    {
        return data;
    }
}

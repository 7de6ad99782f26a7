// Stand-in for UnityEngine's GL, Graphics, GUI, GUIStyle, RenderTexture and RenderTextureFormat (engine not available here): no drawing, plain state.
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Default = 7
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Frees the GPU memory: nothing to free here.</summary>
        public void Release() { }
    }

    /// <summary>Immediate-mode drawing: calls are accepted and nothing is drawn.</summary>
    public static class GL
    {
        public const int QUADS = 7;

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void TexCoord2(float x, float y) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    /// <summary>Blits and render targets: accepted, nothing is drawn.</summary>
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void SetRenderTarget(RenderTexture rt) { }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyle() { }

        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    /// <summary>Immediate-mode GUI: nothing is drawn; the labels of the frame's OnGUI pass are kept as text.</summary>
    public static class GUI
    {
        static readonly System.Collections.Generic.List<string> s_Labels = new System.Collections.Generic.List<string>();

        /// <summary>Stand-in only: the texts drawn by GUI.Label in the last OnGUI pass.</summary>
        public static string[] labels { get { return s_Labels.ToArray(); } }

        internal static void BeginPass() { s_Labels.Clear(); }

        public static void Label(Rect position, string text, GUIStyle style) { s_Labels.Add(text); }
    }
}

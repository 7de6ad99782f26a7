// Stand-in for UnityEngine's text enums FontStyle, HorizontalWrapMode and VerticalWrapMode (engine not available here).
namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }

    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
}

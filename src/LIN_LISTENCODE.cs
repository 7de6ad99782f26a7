public class LIN_LISTENCODE
{
    /// <summary>
    /// Event codes shared between the nav items. Each value must stay unique among all codes on the
    /// event manager, and other codes such as 3001 and 1102 are also in use there.
    /// </summary>
    public const int NAVCONTENT_CHANGEHEIGHT = 9899;//改变高度信号
    //LPointItem.cs
    public const int NAVCONTENT_RESETLAYOUT = 9099;// 重置布局通知
    //LLessonItem.cs
    public const int NAVCONTENT_HIDEOROPEN = 9199;//隐藏或显示知识点
    public const int NAVCONTENT_LSRESETLAYOUT = 9299;//LSectionItem重置布局
}

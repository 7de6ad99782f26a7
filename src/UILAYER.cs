/*
 * The two window layers of UIMgr over its panel stack (OpenTopOrMidUI, CloseTopOrMidUI).
 */
public enum UILAYER
{
    MID,
    TOP,
}

/*
 * The two window layers of PanelManage over its panel stack (OpenMinOrTopPanel).
 */
public enum EUILayer
{
    MID,
    Top,
}

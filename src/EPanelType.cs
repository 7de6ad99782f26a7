/*
 * Panels that UIMgr opens by type; each opens the view of the same name.
 */
public enum EPanelType
{
    UserPanel,
    CardPanel,
    CardDetialPanel,
}

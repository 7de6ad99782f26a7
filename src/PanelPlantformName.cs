/*
 * Names of the program's screens that UIMgr opens: the home page (HomePagePanel) and the
 * registration flow.
 */
public class PanelPlantformName
{
    public static readonly string HomePanelStr = "HomePagePanel";
    public static readonly string RegisterPanelStr = "RegisterPanel";
}

/*
 * Knowledge-point toolbar events on the older bus: the paint window closed (ON_CLOSE_PEN), the side
 * navigation opened (ON_OPEN_NAV), the sound switched (UI_SOUND_VOICEN_NOTE). No arguments.
 */
public enum enSyncEventKey
{
    ON_CLOSE_PEN = 2101,
    ON_OPEN_NAV = 2102,
    UI_SOUND_VOICEN_NOTE = 2103,
}

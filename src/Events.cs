/*
 * Ids of the loading screen's events: its progress (0-1) and its "received|total" kB text, the
 * numbers CKnowledgeABManager raises them with, and its closing.
 */
public enum Events
{
    UpdateProgress = 6001,
    UpdateProgressText = 6002,
    Close_Loding = 6004,
}

/*
 * How the player handles a lab item: eDrag items follow the pointer and finish when dropped on their
 * target, eClick items act on a press and release, eMove items move to a target (they need a trigger
 * list), eNone items are never picked (empty and button items).
 */
public enum eInteractType
{
    eNone = 0,
    eDrag,
    eClick,
    eMove,
}

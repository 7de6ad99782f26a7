/*
 * Where a science piece is laid when dropped: along the blackboard (flat or standing), into the
 * brick row or the book stack. BScienceModelManager keeps the current one; DropModel follows it.
 */
public enum eScienceObjSlotTyoe
{
    eBlackBoard,
    eBlackBoardHeight,
    eBrick,
    eBook
}

/*
 * Stops the acceptor's TimeLineControl; acceptors without that component are skipped.
 */
using UnityEngine;

public class Action_TimeLineStop : IResponse
{
    protected override void ActionImplement(GameObject acceptor)
    {
        TimeLineControl timeLineControl = acceptor.GetComponent<TimeLineControl>();
        if (timeLineControl != null)
        {
            timeLineControl.Stop();
        }
    }
}

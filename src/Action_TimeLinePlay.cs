/*
 * Starts the acceptor's TimeLineControl; acceptors without that component are skipped.
 */
using UnityEngine;

public class Action_TimeLinePlay : IResponse
{
    protected override void ActionImplement(GameObject acceptor)
    {
        TimeLineControl timeLineControl = acceptor.GetComponent<TimeLineControl>();
        if (timeLineControl != null)
        {
            timeLineControl.Play();
        }

    }
}

/*
 * Makes the acceptor's Response_Click send its notice as if clicked; nothing happens without one.
 */
using UnityEngine;

public class Action_Click : IResponse
{
    protected override void ActionImplement(GameObject acceptor)
    {
        Response_Click r_click = acceptor.GetComponent<Response_Click>();
        if (r_click == null)
        {
            return;
        }
        r_click.SendNotice();
    }
}

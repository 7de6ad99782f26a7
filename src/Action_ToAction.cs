/*
 * Triggers every IResponse on the acceptor by calling its OnResponse, so one action fans out to
 * all responses on another object. ReFindResponse separately collects the responses on
 * acceptorList into listResponse, first in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class Action_ToAction : IResponse
{
    List<IResponse> listResponse = new List<IResponse>();

    private void Awake()
    {
            ReFindResponse();
    }

    public void ReFindResponse()
    {
        listResponse.Clear();
        foreach (GameObject newGo in acceptorList)
        {
            IResponse[] newRes = newGo.GetComponents<IResponse>();
            foreach (IResponse newr in newRes)
            {
                listResponse.Add(newr);
            }
        }
    }
    protected override void ActionImplement(GameObject acceptor)
    {
        IResponse[] newRes = acceptor.GetComponents<IResponse>();
        foreach (IResponse newr in newRes)
        {
            newr.OnResponse();

        }

    }

}

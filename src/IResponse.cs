/*
 * Base of the Action_* components: a SourecResponse calls OnResponse, which runs ActionImplement
 * once for each object in acceptorList; OnResponse(go) runs it on go alone.
 */
using System.Collections.Generic;
using UnityEngine;

public class IResponse : MonoBehaviour
{
    public List<GameObject> acceptorList = new List<GameObject>();

    public virtual void OnResponse()
    {
        foreach (GameObject acceptor in acceptorList)
        {
            if (acceptor != null)
                ActionImplement(acceptor);
        }
    }

    /// <summary>Runs the action on the given object instead of the acceptors (Action_ToRelation).</summary>
    public virtual void OnResponse(GameObject acceptor)
    {
        ActionImplement(acceptor);
    }

    protected virtual void ActionImplement(GameObject acceptor)
    {
    }
}

/*
 * Calls ShowTack on the acceptor's ModelTack, doing nothing when the acceptor has none.
 */
using UnityEngine;

public class Action_ShowModelTack : IResponse
{
    protected override void ActionImplement(GameObject acceptor)
    {
        ModelTack modelTack = acceptor.GetComponent<ModelTack>();
        if (modelTack != null)
        {
            modelTack.ShowTack();
        }
    }
}

/*
 * Refreshes the acceptor's FeatureLable one frame later, through a coroutine on this component.
 * Deactivating this object before then cancels the refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Action_FeatureListUpdata : IResponse
{
    protected override void ActionImplement(GameObject acceptor)
    {
        Debug.Log("Action_AnimtorPlay");
        FeatureLable featureLable = acceptor.GetComponent<FeatureLable>();
        if (featureLable != null)
        {
            StartCoroutine(Help(featureLable));
        }
    }

    IEnumerator Help(FeatureLable feature)
    {
        yield return null;
        feature.UpdataLable();

    }
}

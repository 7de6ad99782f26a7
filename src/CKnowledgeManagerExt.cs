/*
 * What the subject managers ask of the knowledge point's root in its older form: a content node as a
 * Vector2/Vector3 (CStringExt's reading), a knowledge-point object by its id (null when it has
 * none), and hiding every object of the point when a lesson builds its own scene.
 */
using LitJson;
using UnityEngine;

public static class CKnowledgeManagerExt
{
    public static Vector2 JsonToVector2(this CKnowledgeManager manager, JsonData data)
    {
        return data.JsonToVector2();
    }

    public static Vector3 JsonToVector3(this CKnowledgeManager manager, JsonData data)
    {
        return data.JsonToVector3();
    }

    public static GameObject GetKnowledgeTargrt(this CKnowledgeManager manager, int id)
    {
        GameObject target;
        manager.GetKnowledgeTargetDic().TryGetValue(id, out target);
        return target;
    }

    public static void ResetAllKnowledgeTargrts(this CKnowledgeManager manager)
    {
        foreach (GameObject target in manager.GetKnowledgeTargetDic().Values)
        {
            if (target != null)
            {
                target.SetActive(false);
            }
        }
    }
}

/*
 * Deactivates the objects reached from the acceptor by each slash-separated key, following
 * Relation name lookups one segment at a time.
 */
using System.Collections.Generic;
using UnityEngine;

public class Action_HideRelationObj : IResponse
{
    public List<string> keys;
    protected override void ActionImplement(GameObject acceptor)
    {
        foreach(string key in keys)
        {
            HideTagetPath(acceptor, key);

        }
    }

    void HideTagetPath(GameObject go, string findStr)
    {
        Relation r = go.GetComponent<Relation>();
        if (r == null)
        {
            return;
        }

        string tagetName;

        int star = 0;
        int end = 0;
        // For "Panel/Label", "Panel" is looked up in this object's Relation. Each match is then
        // searched again with "Label", and only objects matched by the last segment are
        // deactivated. A missing Relation or a null list ends that branch without error.
        end = findStr.IndexOf('/',end);
        if (end == -1)
        {
            end = findStr.Length;
        }
        tagetName = findStr.Substring(star, end - star);

        List<GameObject> list = r.GetObjectByName(tagetName);
        if (list == null)
        {
            return;
        }
        if (end == findStr.Length)
        {
            foreach (GameObject newGo2 in list)
            {
                newGo2.SetActive(false);
            }
        }
        else
        {
            end++;
            star = end;
            string newFindStr = findStr.Substring(star);
            foreach (GameObject newGo2 in list)
            {
                HideTagetPath(newGo2, newFindStr);
            }
        }

    }
}

/*
 * Walks a slash-separated path through Relation lookups, starting at the acceptor. At each object
 * the full path reaches, it calls OnResponse with that object on every IResponse held by the
 * sourecAction objects. Those responses are gathered in Awake and cached in listResponse.
 */
using System.Collections.Generic;
using UnityEngine;

public class Action_ToRelation : IResponse
{
    public string findStr;
    public List<GameObject> sourecAction = new List<GameObject>();
    public List<IResponse> listResponse = new List<IResponse>();
    private void Awake()
    {
        ReFindResponse();
    }

    public void ReFindResponse()
    {
        listResponse.Clear();
        foreach(GameObject go in sourecAction)
        {
            IResponse[] responses = go.GetComponents<IResponse>();
            foreach(IResponse newResponse in responses) {
                listResponse.Add(newResponse);
            }
        }
    }
    protected override void ActionImplement(GameObject acceptor)
    {

        TagetPath(acceptor, findStr);
    }

    private void ResponseToRelation(GameObject go)
    {
        // An empty cache is rebuilt here, which picks up responses added after Awake.
        if (listResponse.Count == 0)
        {
            ReFindResponse();
        }
        foreach (IResponse iResponse in listResponse)
        {
            if(iResponse!= null)
            iResponse.OnResponse(go);
        }
    }
    void TagetPath(GameObject go,string findStr)
    {
        Relation r = go.GetComponent<Relation>();
        if(r == null)
        {
            return;
        }

        string tagetName;

        int star = 0;
        int end = 0;
        // The first segment is split off: "Door/Handle" looks up "Door" in this object's Relation,
        // then repeats with "Handle" on each match. Only matches of the last segment receive the
        // responses, and a missing Relation or null list ends that branch.
        end = findStr.IndexOf('/', end);
        if(end == -1)
        {
            end = findStr.Length;
        }
        tagetName = findStr.Substring(star , end-star);

        List<GameObject> list = r.GetObjectByName(tagetName);
        if(list == null)
        {
            return;
        }
        if(end == findStr.Length)
        {
            foreach (GameObject newGo2 in list)
            {
                ResponseToRelation(newGo2);
            }
        }
        else
        {
            end++;
            star = end;
            string newFindStr = findStr.Substring(star);
            foreach (GameObject newGo2 in list)
            {
                TagetPath(newGo2, newFindStr);
            }
        }

    }
}

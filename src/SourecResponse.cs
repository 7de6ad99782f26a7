/*
 * Gathers IResponse components from the objects in sourecAction and then from its own GameObject
 * during Awake; SendNotice later calls OnResponse on each gathered handler in that order.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SourecResponse : MonoBehaviour
{
    public List<GameObject> sourecAction = new List<GameObject>();
    public List<GameObject> laterAction = new List<GameObject>();

    public List<IResponse> listResponse = new List<IResponse>();

    void Awake()
    {
        ReFindResponse();
    }
    /// <summary>
    /// Appends without clearing, so each extra call adds every handler again and SendNotice then
    /// reaches it more than once.
    /// </summary>
    public void ReFindResponse()
    {
        foreach (GameObject each_go in sourecAction)
        {
            IResponse[] tempResponse = each_go.GetComponents<IResponse>();
            foreach (IResponse item in tempResponse)
            {
                listResponse.Add(item);
            }
        }

        IResponse[] tempList = GetComponents<IResponse>();
        foreach (IResponse item in tempList)
        {
            listResponse.Add(item);
        }
    }

    public virtual void SendNotice()
    {
        foreach (IResponse item in listResponse)
        {
            if (item != null)
                item.OnResponse();
        }
    }
}

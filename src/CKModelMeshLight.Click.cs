/*
 * When the mouse is pressed on this object's collider, looks up a click event id by the object's
 * name, or failing that its parent's name, and passes positive ids to the knowledge manager.
 */
using UnityEngine;

public partial class CKModelMeshLight:MonoBehaviour
{
    void OnMouseDown()
    {
        if (!KModelOperation.instance.closemodel)
        {
            int eventid = -1;
            if (CKnowledgeManager.instance.m_KnowledgeModelClick.ContainsKey(gameObject.name))
            {
                eventid = CKnowledgeManager.instance.m_KnowledgeModelClick[gameObject.name];
            }
            else if (CKnowledgeManager.instance.m_KnowledgeModelClick.ContainsKey(gameObject.transform.parent.name))
            {
                eventid = CKnowledgeManager.instance.m_KnowledgeModelClick[gameObject.transform.parent.name];
            }
            // Zero or negative ids do nothing, including the -1 left when neither name is found. A
            // match first raises the click event, then moves the camera for the same id.
            if (eventid>0)
            {
                print("Model clicked:" + gameObject.name + "/" + eventid);
                DebugHelper.Log("Model clicked:" + gameObject.name + "/" + eventid);
                CKnowledgeManager.instance.OnPointerClickModel(eventid);
                CKnowledgeManager.instance.CameraMove(eventid);
            }

        }
    }
}

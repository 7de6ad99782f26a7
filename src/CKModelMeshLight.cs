/*
 * Gives a model part an outline highlight driven by the OcResponse flag: Start adds a disabled,
 * tweened overlay Highlighter when none is assigned, and turning the flag on also adds a trigger
 * BoxCollider if the object has none.
 */
using UnityEngine;

public partial class CKModelMeshLight : MonoBehaviour, IOcInterface
{
    public HighlightingSystem.Highlighter m_Highlighter;
    // Start is called before the first frame update
    void Start()
    {
        if (m_Highlighter == null)
        {
            m_Highlighter = this.gameObject.AddComponent<HighlightingSystem.Highlighter>();
            m_Highlighter.overlay = true;
            m_Highlighter.enabled = false;
            m_Highlighter.tween = true;
        }
    }
    public void OcResponse(bool isOC)
    {
       
        SetHighlighter(isOC);

    }
    private void SetHighlighter(bool open)
    {
        // If OcResponse arrives before Start has created the Highlighter, only the collider step
        // runs.
        if (m_Highlighter != null) m_Highlighter.enabled = open;
        // The collider is added at most once, because the check skips objects that already carry a
        // BoxCollider.
        if (open && this.gameObject.GetComponent<BoxCollider>() == null)
        {
            BoxCollider obbox = this.gameObject.AddComponent<BoxCollider>();
            obbox.isTrigger = true;

        }
    }

}

/*
 * A panel that slides in when hovered. m_state true holds it in place (the toolbar's lock button
 * sets it; the unlock button clears it).
 */
using UnityEngine;

public class CUIHoverMoveTarget : MonoBehaviour
{
    public bool m_state;
}

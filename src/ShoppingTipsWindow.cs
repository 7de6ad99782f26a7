/*
 * Closes the tips popup by destroying its object when the assigned close button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShoppingTipsWindow : MonoBehaviour
{
    public Button m_btnClose;

    private void Start()
    {
        if (m_btnClose != null)
        {
            m_btnClose.onClick.AddListener(() => Destroy(gameObject));
        }
    }
}

/*
 * Makes a Button on the same GameObject toggle a set of objects on and off, and writes
 * m_ButtonName into the Text found under the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CKSpecialChemistryCutomButton : MonoBehaviour {

    [SerializeField]
    [Header("显示的物体")]
    protected GameObject[] m_GameObjects;

    [SerializeField]
    [Header("按钮名称")]
    protected string m_ButtonName = "算一算";

    private Button m_Button;

    private bool m_Show;

    private void Awake() {
        m_Button = GetComponent<Button>();
        if (m_Button != null) {
            m_Button.onClick.AddListener(() => {
                for (int i=0; i<m_GameObjects.Length; i++) {
                    if (m_GameObjects[i] != null) {
                        m_GameObjects[i].SetActive(m_Show);
                    }
                }
                // m_Show starts false, so the first click hides the objects. After OnActive(true)
                // the next click shows them, and each later click flips the state again.
                m_Show = !m_Show;
            });
            Text buttonName = m_Button.GetComponentInChildren<Text>();
            if (buttonName != null) {
                buttonName.text = m_ButtonName;
            }
        } else {
            DebugHelper.LogWarning("has no custom button!");
        }
    }

    public void OnActive(bool isActive) {
        gameObject.SetActive(isActive);
        if (isActive) {
            m_Show = true;
        }
    }
}

/*
 * Intro panel. Start hides the lever game and table, caches the weights under m_DropParent, wires
 * the back button to quit and end the data record, and sets the title. It pops in each time it is
 * enabled. When a PhyUIShowAndHint item is dropped on it, it hides and resets the item, shrinks
 * away, shows the lever game and table, and destroys the cached weights.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PhyUISlotShowAndHint : MonoBehaviour, IDropHandler
{
    public GameObject m_LeverGame;
    public GameObject m_Table;
    public Transform m_DropParent;
    PhyUIDrag[] m_PhyUIDrag;
    public Button m_BtnBack;
    public Text m_TxtTitle;
    void Start()
    {
        m_LeverGame.SetActive(false);
        m_Table.SetActive(false);
        // The weights are cached here because the drop later destroys them.
        m_PhyUIDrag = new PhyUIDrag[m_DropParent.childCount];
        for (int i = 0; i < m_PhyUIDrag.Length; i++)
        {
            m_PhyUIDrag[i] = m_DropParent.GetChild(i).GetComponent<PhyUIDrag>();
        }
        m_BtnBack.onClick.AddListener(() =>
        {
            Utils.Quit();
            Singleton<DataRecordPoint>.GetInst().EndRecord(Singleton<DataRecordPoint>.GetInst().StartRecordId, null);
        });
        m_TxtTitle.text = CUserInfoManager.instance.m_CurrKnowledgeName;
    }

    void OnEnable()
    {
        // Starting from zero scale gives the pop-in each time the panel is enabled.
        this.transform.localScale = Vector3.zero;
        this.transform.DOScale(1f, 0.3f);
    }

    public void OnDrop(PointerEventData eventData)
    {
        GameObject dropped = eventData.pointerDrag;
        if (dropped != null)
        {
            // The dropped object must carry PhyUIShowAndHint.
            dropped.GetComponent<PhyUIShowAndHint>().gameObject.SetActive(false);
            dropped.GetComponent<PhyUIShowAndHint>().Pos();
            // The swap to the lever game waits until the 0.3 s shrink completes.
            this.transform.DOScale(0f, 0.3f).OnComplete(() =>
            {
                this.gameObject.SetActive(false);
                m_LeverGame.SetActive(true);
                m_Table.SetActive(true);
                for (int i = 0; i < m_PhyUIDrag.Length; i++)
                {
                    // Unity's overloaded null check also skips weights that were already
                    // destroyed.
                    if (m_PhyUIDrag[i] != null)
                        Destroy(m_PhyUIDrag[i].gameObject);
                }
            });
        }
    }
}

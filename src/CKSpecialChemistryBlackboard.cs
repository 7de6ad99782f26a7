/*
 * Displays one chemistry info's text. Init stores the info, puts its m_content into m_Text with
 * each '|' turned into a line break, and then hides the board. The parent panel later shows or
 * hides the board through OnActive.
 */
using UnityEngine;
using UnityEngine.UI;

public class CKSpecialChemistryBlackboard : MonoBehaviour {
 
    public Text m_Text;

    CKSpecialChemistryPanel panel;
    public CKSpecialChemistryInfo scInfo;

    private void Awake()
    {
        panel = GetComponentInParent<CKSpecialChemistryPanel>();
    }

    void Start () {
		
	}
	
	public void Init(CKSpecialChemistryInfo info)
    {
        scInfo = info;
        if (!string.IsNullOrEmpty(scInfo.m_content))
        {
            string txt = "";
            // A newline is added only between pieces, so "a|b|c" becomes "a\nb\nc" with no
            // trailing line break.
            if (scInfo.m_content.Contains("|"))
            {
                string[] strArray = scInfo.m_content.Split('|');
                for(int i = 0; i < strArray.Length; i++)
                {
                    txt+= strArray[i];
                    if(i < strArray.Length - 1)
                    {
                        txt += "\n";
                    }
                }
            }
            else
            {
                txt = scInfo.m_content;
            }

            m_Text.text = txt;
        }

        // The board is hidden even when the content is empty, and in that case m_Text keeps
        // whatever text it already had.
        gameObject.SetActive(false);
        
    }

    public void OnActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    private void OnDestroy()
    {
        panel = null;
        scInfo = null;
    }

}

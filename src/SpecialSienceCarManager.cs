/*
 * Runs the car-building activity as a singleton. It counts filled slots under m_CarParent to
 * choose the next instruction, tracks how many axles and wheels remain, and switches between the
 * assembly, animated and test-drive panels through its buttons. Drag scripts call ShowTextTips,
 * AddNumber and ShowNumber as parts move, and SuccessEffect when a test run goes far enough. The
 * restart button raises OnRestartAll, which runs RestartAll here and the Restart of every drag
 * part that subscribed. A slot counts as filled when it has at least one child.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class SpecialSienceCarManager : MonoBehaviour
{
    public static SpecialSienceCarManager instance;
    public int TotalTime = 1;
    public Transform m_CarParent;
    /// <summary>
    /// Filled in Start in child order, so index i refers to the same slot in both arrays.
    /// </summary>
    private GameObject[] m_AllGameObject; 
    private string[] m_AllName; //比较所有名称
    public Button m_RestartButton;
    public Button m_AutoButton;
    public Button m_TestCarButton;
    public Button m_BackTestCarButton;
    public Button m_ExitButton;
    public Transform m_ToolParent;
    private GameObject[] m_AllTool;
    /// <summary>
    /// Counts shown on screen; RestartAll sets them back to 2 and 4.
    /// </summary>
    int numAxle = 2;
    int numCarwheel = 4;

    private void Awake()
    {
        // The first instance to wake claims the static; later ones leave it unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }

    public Animator m_Animator;
    public GameObject m_AutoGame;
    public GameObject m_CarGame;
    public GameObject m_TestCarGame;
    public GameObject m_ButtonGame;
    public Transform m_Effect;
    public Text m_TextAxle;
    public Text m_TextCarwheel;
    private Image image;
    public GameObject m_TextContext;
    public event Action OnRestartAll;

    // Start is called before the first frame update
    void Start()
    {
        m_AutoGame.SetActive(false);
        m_TestCarGame.SetActive(false);
        image = m_TestCarButton.GetComponent<Image>();
        // Starts at scale zero so the test button's DOScale(1, 1) grows it into view.
        m_TestCarGame.transform.localScale = Vector3.zero;
        m_AllGameObject = new GameObject[m_CarParent.childCount];
        m_AllName = new string[m_CarParent.childCount];
        //初始化 内容
        for (int i = 0; i < m_AllGameObject.Length; i++)
        {
            m_AllGameObject[i] = m_CarParent.GetChild(i).gameObject;
            m_AllName[i] = m_AllGameObject[i].name;
        }

        m_AllTool = new GameObject[m_ToolParent.childCount];
        for (int i = 0; i < m_AllTool.Length; i++)
        {
            m_AllTool[i] = m_ToolParent.GetChild(i).gameObject;
        }

        if (m_Animator != null)
        {
            // The animation stays frozen until the auto button sets its speed to 1.
            m_Animator.speed = 0;
        }
        //重新组装
        OnRestartAll += RestartAll;
        m_RestartButton.onClick.AddListener(() =>
        {
            Debug.LogError("重置按钮");
            m_CarGame.SetActive(true);
            OnRestartAll?.Invoke();
            m_AutoGame.SetActive(false);
        });

        m_AutoButton.onClick.AddListener(() =>
        {
            m_CarGame.SetActive(false);
            m_Animator.speed = 1;
            m_AutoGame.SetActive(true);
            // Entering the animated view makes the test button fully opaque and clickable.
            image.color = new Color(1, 1, 1, 1);
            image.raycastTarget = true;
        });

        m_TestCarButton.onClick.AddListener(() =>
        {
            m_AutoGame.transform.DOMoveX(300, 1);
            // Both panels shrink over one second and are then deactivated and restored to scale 1,
            // the auto panel also to anchored position zero, so they look normal when shown again.
            m_AutoGame.transform.DOScale(0, 1).OnComplete(() =>
            {
                m_AutoGame.SetActive(false);
                m_AutoGame.transform.localScale = Vector3.one;
                m_AutoGame.transform.GetComponent<RectTransform>().anchoredPosition3D = (Vector3.zero);
            });
            m_CarGame.transform.DOScale(0, 1).OnComplete(() =>
            {
                m_CarGame.SetActive(false);
                m_CarGame.transform.localScale = Vector3.one;
            });
            m_TestCarGame.SetActive(true);
            m_TestCarGame.transform.DOScale(1, 1);
            m_ButtonGame.SetActive(false);
        });
        m_BackTestCarButton.onClick.AddListener(() =>
        {
            // Puts the test panel's second child back at x -357, the parked position the tape drag
            // requires.
            m_TestCarGame.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-357, 0, 0);
            m_TestCarGame.SetActive(false);
            m_CarGame.SetActive(true);
            m_AutoGame.SetActive(false);
            m_ButtonGame.SetActive(true);
        });

        m_ExitButton.onClick.AddListener(() =>
        {        
            Utils.Quit();
            Singleton<DataRecordPoint>.GetInst().EndRecord(Singleton<DataRecordPoint>.GetInst().StartRecordId, null);
        });
    }

    public void isShow()
    {
        for (int i = 0; i < m_AllGameObject.Length; i++)
        {
            if (!m_AllName[i].Equals("Img_Carjia"))
            {
                if (m_AllGameObject[i].transform.childCount > 0)
                {
                }
            }
        }

    }


    #region 判断完成状态
    public bool isCompleteUnity(string name, int num)
    {
        bool ret = false;
        int index = 0;
        // Counts slots whose name contains name and which hold a child, and returns true as soon
        // as that count equals num; num 2 needs two such slots, and num 0 or below never matches.
        for (int i = 0; i < m_AllName.Length; i++)
        {
            if (m_AllName[i].Contains(name))
            {
                if (m_AllGameObject[i].transform.childCount > 0)
                {
                    index++;
                    if (num == index)
                    {
                        ret = true;
                        Debug.LogError("完成01");
                        break;
                    }
                }
            }

        }
        return ret;
    }

    public void Toast(string str)
    {
       // The message goes into the Text on m_TextContext's second child.
       m_TextContext.transform.GetChild(1).GetComponent<Text>().text = str;
    }
    #endregion
    #region 获得文本提示次数

    public int CompleteNum()
    {
        int num = 0;

        for (int i = 0; i < m_AllGameObject.Length; i++)
        {
            // The slot named Img_Carjia is left out of the count.
            if (!m_AllName[i].Equals("Img_Carjia"))
            {
                if (m_AllGameObject[i].transform.childCount > 0)
                {
                    num++;
                }
            }
        }
      
        Debug.LogError("index--" + num);
       return num;
    }

    public void ShowText()
    {
        int index = CompleteNum();
        // Counts 0–1, 2–5 and 6 each select a message; 7 or more leaves the current text
        // unchanged.
        if (index >= 0 && index < 2)
        {
            Toast("将连接轴放置在相应的位置上");
        }
        else if (index >= 2 && index < 6)
        {
            Toast("将轮子固定在连接轴上");
        }
        else if(index >= 6 && index < 7)
        {
            Toast("将橡皮筋一端固定在连接轴上，\n一端固定在支架上");
        }
    }

    public void ShowTextTips()
    {
        int index = CompleteNum();
        // Matches ShowText up to 5, then changes the message at each count from 6 to 9; 10 or more
        // leaves the text unchanged.
        if (index >= 0 && index < 2)
        {
            Toast("将连接轴放置在相应的位置上");
        }       
        else if (index >= 2 && index < 6)
        {
            Toast("将轮子固定在连接轴上");
        }
        else if (index >= 6 && index < 7 )
        {
            Toast("将吸管放置在相应的位置上");
        }
        else if (index >= 7 && index < 8)
        {
            Toast("将气球放置在吸管上");
        }
        else if (index >= 8 && index < 9)
        {
            Toast("用橡皮筋将气球固定在吸管上");
        }
        else if(index >= 9 && index < 10)
        {
            Toast("用胶布将反冲装置固定在小车上");
        }
    }
    #endregion

    public void RestartAll()
    {
        numAxle = 2;
        numCarwheel = 4;
        if (m_TextAxle != null)
        {
            m_TextAxle.text = numAxle.ToString();
        }
        // The test button goes back to half-transparent and unclickable until enough slots fill
        // again.
        image.color = new Color(1, 1, 1, 0.5f);
        image.raycastTarget = false;

        m_TextCarwheel.text = numCarwheel.ToString();
        Toast("将连接轴放置在相应的位置上");
        for (int i = 0; i < m_AllGameObject.Length; i++)
        {
            // Only slots carrying one of the two slot components are hidden; other children keep
            // their state.
            if (m_AllGameObject[i].GetComponent< SpecialSienceUISolt>())
            {
                m_AllGameObject[i].SetActive(false);
            }
            if (m_AllGameObject[i].GetComponent<SpecialSienceUISolt0308>())
            {
                m_AllGameObject[i].SetActive(false);
            }          
            Debug.LogError("进入重置");
        }
    }

    public void SuccessEffect()
    {
        // Grows the effect to full size over one second, then shrinks it away over another.
        m_Effect.DOScale(1, 1).OnComplete(() =>
        {
            m_Effect.DOScale(0, 1);
        });
    }

    public void AddNumber(string name)
    {
        // ++ runs before the comparison, so a count of 1 becomes 2, while 2 becomes 3 and is
        // pulled back to 2; the wheel branch does the same with a ceiling of 4.
        if (name.Contains("Img_axle") && m_TextAxle != null)
        {
            // The count is raised by one and held at no more than 2.
            numAxle = ++numAxle > 2 ? 2 : numAxle;
            m_TextAxle.text =  numAxle.ToString();
        }
        else if (name.Contains("Img_carwheel"))
        {
            numCarwheel = ++numCarwheel > 4 ? 4 : numCarwheel;
            m_TextCarwheel.text = numCarwheel.ToString();
        }
    }

    public void ShowNumber(string name)
    {
        // The post-decrement compares the old value: 1 passes 1 > 0 and keeps the new 0, while 0
        // fails 0 > 0 and stays 0.
        if (name.Contains("Img_axle") && m_TextAxle != null)
        {
            // The count is lowered by one and held at no less than 0.
            numAxle = numAxle-- > 0 ? numAxle : 0; ;
            m_TextAxle.text = numAxle.ToString();
        }
        else if (name.Contains("Img_carwheel"))
        {
            numCarwheel = numCarwheel-- > 0 ? numCarwheel : 0; ;
            m_TextCarwheel.text = numCarwheel.ToString();
        }
    }

    public void SuccessComponent()
    {
        // Ten filled slots unlock the test button here; SuccessComponent0308 uses seven.
        if(CompleteNum() >= 10)
        {
            image.color = new Color(1, 1, 1, 1);
            image.raycastTarget = true;
        }
        else
        {
            image.color = new Color(1, 1, 1, 0.5f);
            image.raycastTarget = false;
        }
    }

    public void SuccessComponent0308()
    {
        if (CompleteNum() >= 7)
        {
            image.color = new Color(1, 1, 1, 1);
            image.raycastTarget = true;
        }
        else
        {
            image.color = new Color(1, 1, 1, 0.5f);
            image.raycastTarget = false;
        }
    }
}

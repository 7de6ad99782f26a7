/*
 * Click toggle for a lamp experiment. Switching on stops the flashing highlight and tweens the
 * switch to zero rotation and the rod to endValue on z over 0.3 s. It also activates every lamp.
 * Switching off calls ResetThis, which restores the flashing, rotates the switch to −45 and the
 * rod to −2.35, and hides the lamps. Update rewrites the prompt label each frame while this object
 * is active.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 按压开关
/// </summary>
public class Physics_PushSwitch : MonoBehaviour
{
    /// <summary>
    /// Diaoping实验灯泡们
    /// </summary>
    public GameObject[] dengPao;
    /// <summary>
    /// Diaoping实验杆子物体
    /// </summary>
    public GameObject zhou;
    /// <summary>
    /// Rod's target z angle when switched on.
    /// </summary>
    public float endValue;
    private bool isToggle;

    // Start is called before the first frame update
    void Start()
    {
        transform.GetComponent<HighlightingSystem.Highlighter>().FlashingOn(Color.blue, Color.green, 1);
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.gameObject.activeInHierarchy && GameObject.Find("Lable") != null)
            GameObject.Find("Lable").transform.GetComponent<UnityEngine.UI.Text>().text = "请按下开关以观察结果";
    }

    private void OnMouseDown()
    {
        isToggle = !isToggle;
        if(isToggle)
        {
            transform.GetComponent<HighlightingSystem.Highlighter>().FlashingOff();
            transform.DORotate(Vector3.zero, 0.3f);//开关
            zhou.transform.DOLocalRotate(new Vector3(-30, 0, endValue), 0.3f);//杆子
            for(int i=0; i<dengPao.Length; i++)
            {
                dengPao[i].gameObject.SetActive(true);
            }
        }
        else
        {
            // ResetThis leaves isToggle unchanged. After an outside call while the switch is on,
            // the next click only switches off again, and a second click is needed to turn it on.
            ResetThis();
        }
    }

    /// <summary>
    /// 重置开关
    /// </summary>
    public void ResetThis()
    {
        transform.GetComponent<HighlightingSystem.Highlighter>().FlashingOn(Color.blue, Color.green, 1);
        transform.DORotate(new Vector3(0, 0, -45), 0.3f);//开关
        zhou.transform.DOLocalRotate(new Vector3(-30, 0, -2.35f), 0.3f);//杆子
        for(int i = 0; i < dengPao.Length; i++)
        {
            dengPao[i].gameObject.SetActive(false);
        }
    }
}

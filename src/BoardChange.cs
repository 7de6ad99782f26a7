/*
 * Pages a text block up and down in steps of deltaValue between minIndex and maxIndex, and swaps
 * two buttons to match the position. For example, with min 0, max 470 and step 235: at y 0 only
 * btn1 shows, after Next y is 235 and both show, and after another Next y is 470 and only btn2
 * shows.
 */
using UnityEngine;
using UnityEngine.UI;


public class BoardChange : MonoBehaviour
{
    public Button btn1;
    public Button btn2;
    public Text theText;
    public float deltaValue = 235;
    public float maxIndex;
    public float minIndex;
    private Vector2 initBtn1;
    private Vector2 initBtn2;



    void Awake()
    {
        btn2.gameObject.SetActive(false);
        initBtn1 = btn1.transform.localPosition;
        initBtn2 = btn2.transform.localPosition;
    }
    void Start()
    {

    }


    void Update()
    {
        // The middle state uses exact equality, so it relies on y landing exactly on min or max
        // when paging starts from one of them.
        if (theText.rectTransform.localPosition.y != minIndex)
        {
            if(theText.rectTransform.localPosition.y != maxIndex)
			{
                btn2.gameObject.SetActive(true);
                btn1.gameObject.SetActive(true);
                // Between the limits the two buttons trade places: btn1 moves to btn2's initial
                // spot and btn2 to btn1's.
                btn1.transform.localPosition = initBtn2;
                btn2.transform.localPosition = initBtn1;

            }
        }
        if (theText.rectTransform.localPosition.y <= minIndex)
        {
            btn1.gameObject.SetActive(true);
            btn2.gameObject.SetActive(false);
            btn1.transform.localPosition = initBtn1;
        }
        if (theText.rectTransform.localPosition.y >= maxIndex)
        {
            btn1.gameObject.SetActive(false);
            btn2.gameObject.SetActive(true);
            // At the top, btn2 alone fills btn1's initial spot.
            btn2.transform.localPosition = initBtn1;
        }

    }

    public void Next()
    {
        MoveToNextText();
    }

    public void Last()
    {
        MoveToLastText();
    }

    public void MoveToNextText()
    {

        if (theText.rectTransform.localPosition.y < maxIndex)
        {
            // Each step also resets local x and z to 0. The check happens before the step, so it
            // can go past maxIndex if the step does not divide the range evenly.
            theText.rectTransform.localPosition = new Vector3(0, theText.rectTransform.localPosition.y + deltaValue, 0);
        }

    }
    public void MoveToLastText()
    {
        if (theText.rectTransform.localPosition.y > minIndex)
        {
            theText.rectTransform.localPosition = new Vector3(0, theText.rectTransform.localPosition.y - deltaValue, 0);
        }
    }

}

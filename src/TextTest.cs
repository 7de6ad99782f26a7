using UnityEngine;
using UnityEngine.UI;

public class TextTest : MonoBehaviour
{
    public Button btn;

    public Text txt;
    // Start is called before the first frame update
    void Start()
    {
        btn.onClick.AddListener(() =>
        {
            txt.text = string.Format("<size={0}>{1}</size>", 100, "从哦哦");
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Fills in the label of one comparison list slot. The Runtime holder is built on first use and
 * caches this object's RectTransform and the serialized text transform. SetText writes the string
 * into that transform's Text component.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;

public class CompareImgTample : MonoBehaviour
{
    [SerializeField]
    private RectTransform textGo_1;

    private Runtime _runtime;

    private Runtime runtime
    {
        get
        {
            if (_runtime == null)
            {
                _runtime = new Runtime();
                _runtime.root = GetComponent<RectTransform>();
                _runtime.text_1 = textGo_1;
            }
            return _runtime;
        }
    }

    public void SetText(string str)
    {
        runtime.text_1.GetComponent<Text>().text = str;
    }

    private class Runtime
    {
        public RectTransform root;

        public RectTransform text_1;
        public RectTransform text_2;
        public RectTransform lineRT { get; internal set; }
        public LineGraphic line;
    }
}

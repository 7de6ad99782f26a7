/*
 * Sizes an underline to the width of the URL text, either by filling a second Text with
 * underscores (Type 0) or by stretching an image (Type 1). Any other Type does nothing, and the
 * work runs once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnderLine : MonoBehaviour 
{
 
	public GameObject URL;
	public GameObject URL_UderLine;
	public GameObject Line_Image;

	public int Type;

	void Awake()
	{
		SetURLUnderLine(Type);
	}

	private void SetURLUnderLine(int type)
	{
		Debug.Log("设定隐私协议文本的下划线,方式："+type);
		switch (type)
		{
			case 0:
				URL.GetComponent<Text>().text = URL.GetComponent<Text>().text;
                float orgWidth = URL.GetComponent<Text>().preferredWidth;

                Text noteText =   URL_UderLine.GetComponent<Text>();
                noteText.text = "_";
                float singleNoteWidth = noteText.preferredWidth;

                // E.g. text 120 wide and "_" 10 wide gives 12; the loop adds count-1 to the one
                // already set, and a count of 0 or 1 still leaves one underscore.
                int count = (int)Mathf.Round(orgWidth / singleNoteWidth);

                for (int i = 1; i < count; i++)
                {
                    noteText.text += "_";
                }


                break;

			case 1:
				URL.GetComponent<Text>().text = URL.GetComponent<Text>().text;
				float orgWidth2 = URL.GetComponent<Text>().preferredWidth;
				Vector2 orgHeight = Line_Image.GetComponent<RectTransform>().sizeDelta;
				// Only the width changes; the image keeps its height.
				Line_Image.GetComponent<RectTransform>().sizeDelta = new Vector2(orgWidth2,orgHeight.y);
				break;

		}
	}

}

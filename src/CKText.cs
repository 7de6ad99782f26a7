/*
 * A Text that reports each change of its text through OnTextChange; SetSize sets its width, and a
 * height of 0 takes the height the text prefers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CKText : Text
{
    public Action OnTextChange;

    public override string text
    {
        get { return base.text; }
        set
        {
            base.text = value;
            OnTextChange?.Invoke();
        }
    }

    public void SetSize(float width, int height)
    {
        rectTransform.sizeDelta = new Vector2(width, height > 0 ? height : preferredHeight);
    }
}

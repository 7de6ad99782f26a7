/*
 * Same as the base loader, then fills the panel's Text label with escape-processed text.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestionLoader : PrefabLoader
{
    public string text;

    public override GameObject Initial()
    {
        var go = base.Initial();

        LuaAdapter.Find(go, "Text").GetComponent<Text>().text = HotDataSet.StrReplaceEscape(text);

        return go;
    }

}

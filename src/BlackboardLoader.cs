/*
 * After the base loader builds the panel, writes text, passed through HotDataSet.StrReplaceEscape,
 * into its Gig/Text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlackboardLoader : PrefabLoader
{
    public string text;

    public override GameObject Initial()
    {
        var go = base.Initial();

        LuaAdapter.Find(go, "Gig/Text").GetComponent<Text>().text = HotDataSet.StrReplaceEscape(text);

        return go;
    }

}

/*
 * Each time the panel is enabled, it requests the version notes through PostMgr.GetVersionDec
 * and writes the returned title and content into the two texts. A non-zero code leaves the
 * previous text as it was.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
public class VersionContent : MonoBehaviour {
    public Text titleText;
    public Text contentText;
    void OnEnable () {
        Singleton<PostMgr>.GetInst().GetVersionDec(ResolverContent);
	}
    private void ResolverContent(JsonData json)
    {
        int code = int.Parse(json["code"].ObjToString(string.Empty));
        if (code != 0)
        {
            return;
        }
        JsonData data = json["data"];
        titleText.text = data["title"].ObjToString(string.Empty);
        contentText.text = data["content"].ObjToString(string.Empty);

    }
}

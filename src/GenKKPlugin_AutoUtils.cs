/*
 * Logs a JSON object whose "plugin" key holds [bundle path, asset name] for the platform chosen in
 * platform_. Regex.Unescape turns escape sequences in the log back into plain characters.
 */
using LitJson;
using System.Text.RegularExpressions;
using UnityEngine;

public class GenKKPlugin_AutoUtils : MonoBehaviour {
	public RuntimePlatform platform_ = RuntimePlatform.Android;
	
    public string AB {
        get {
            return string.Format("all/{0}/kkplugin_autoutils", LocalDBMgr.ToPlatformStr(platform_));
        }
    }

    public string Asset {
        get {
            return "KKPlugin_AutoUtils";
        }
    }

    public JsonData Plugin {
        get {
            var data = new JsonData();
            data.Add(AB);
            data.Add(Asset);
            return data;
        }
    }

	public void Gen () {
        var data = new JsonData();
        data["plugin"] = Plugin;
        Debug.LogError(Regex.Unescape(data.ToJson()));
	}
}

/*
 * Gets its Text component only when the request path differs from the actual server path.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowSystemInfo : MonoBehaviour {

    Text _Text;

    void Start ()
    {
        if (GuiConfig.Server_HttpRequest_Path.Equals(GuiConfig.Server_HttpRequest_Path_Actual))
            return;

        _Text = GetComponent<Text>();
	}
	
}

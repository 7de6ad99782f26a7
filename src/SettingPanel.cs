/*
 * Settings screen with three controls: a back button that raises the 103/3 notification, a voice
 * toggle bound to CUserInfoManager.IsOpenVoice, and a button that deletes cached .unity3d files
 * from persistent storage.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour
{

    public Button btnBack;
    public Button btnClean;
    public Toggle click;

    private void Start()
    {
        btnBack.onClick.AddListener(delegate () {
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<int>(103, 3);
        });
        click.onValueChanged.AddListener(delegate (bool value)
        {
            CUserInfoManager.instance.IsOpenVoice = value;
        });

        btnClean.onClick.AddListener(delegate()
        {
            List<string> filesList = Utils.GetFilesList(Application.persistentDataPath, new string[] { "*.unity3d" }, false);
            // Bundles are unloaded and the completion tip is shown only when at least one file was
            // found. With none found, nothing happens.
            if (filesList != null && filesList.Count > 0)
            {
                for (int i = 0; i < filesList.Count; i++)
                {
                    File.Delete(filesList[i]);
                    CDebug.Log("清理：" + filesList[i]);
                }
                CABManager.instance.UnloadAllAssetBundles();
                MonoSingleton<CommonTips>.GetInst().ShowTips("缓存清除完成",false);
            }

        });
    }

    private void OnEnable()
    {
        // Refreshed on each enable so the toggle shows the stored setting. If this changes isOn,
        // the toggle's listener writes the same value back.
        click.isOn = CUserInfoManager.instance.IsOpenVoice;
    }
}

/*
 * Unity component that shows a frame-rate counter, the version string and a scrollable log panel.
 * While the object is enabled it subscribes to Unity's log event and appends errors, exceptions
 * and failed assertions to the panel. The isOpened flag keeps that subscription to a single
 * registration. A button toggles the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CLogView : MonoBehaviour {

	[SerializeField] private Text txtLog;
	[SerializeField] private ScrollRect sv;
	[SerializeField] private Text txtFps;
	[SerializeField] private Text txtVersion;
	[SerializeField] private Button btn1;

	//提供一个实例对象
	public static CLogView instance;

	private float lastUpdateShowTime = 0f;//上一次更新帧率的时间;  
	private int frameCount = 0;//帧数  
	private bool isOpened = false;

	private void Awake()
	{
		// Each Awake overwrites the static reference, so the last instance to wake is the one
		// reachable through it.
		instance = this;
	}

	private void Update()
	{
		++frameCount;

        //计算帧率  
        if (Time.realtimeSinceStartup - lastUpdateShowTime > 1)
        {
			// The count covers a window slightly over one second, e.g. 61 frames in 1.02 s shows
			// "61 f/s".
			txtFps.text = frameCount + " f/s";
			frameCount = 0;
            lastUpdateShowTime = Time.realtimeSinceStartup;
        }

		txtVersion.text = CGameManager.VERSION_NUMBER;

	}

	void Start()
	{
        // Unity runs OnEnable before Start, so this branch only runs if OnEnable has not already
        // set isOpened.
        if (!isOpened)
        {
			isOpened = true;
			Show("开启日志(Start)");
			Show("dataPath-->" + HttpCode.dataPath);
			Show("streamingAssetsPath-->" + Application.streamingAssetsPath);
			Show("persistentDataPath-->" + Application.persistentDataPath);
			
			Application.logMessageReceived += LogCallbackHandler;
		}


		btn1.onClick.AddListener(delegate 
		{
			UpdateLogView();
		});

		// Sets the button label to match the panel's starting visibility.
		if (sv.gameObject.activeSelf)
		{
			btn1.GetComponentInChildren<Text>().text = "隐藏日志";
		}
		else
		{
			btn1.GetComponentInChildren<Text>().text = "显示日志";
		}

	}

	private void UpdateLogView()
	{
		if (sv.gameObject.activeSelf)
		{
			sv.gameObject.SetActive(false);
			btn1.GetComponentInChildren<Text>().text = "显示日志";
		}
        else
        {
			sv.gameObject.SetActive(true);
			btn1.GetComponentInChildren<Text>().text = "隐藏日志";
		}
	}

	void OnEnable()
    {
        if (!isOpened)
        {
			isOpened = true;
			Show("开启日志(OnEnable)");
			Show("dataPath-->" + HttpCode.dataPath);
			Show("streamingAssetsPath-->" + Application.streamingAssetsPath);
			Show("persistentDataPath-->" + Application.persistentDataPath);

			Application.logMessageReceived += LogCallbackHandler;
		}
       
	}

	void OnDisable()
	{
        // The flag check stops a second unsubscribe or a duplicate closing line when both
        // OnDisable and OnDestroy run.
        if (isOpened)
        {
			isOpened = false;
			Show("关闭日志(OnDisable)");
			Application.logMessageReceived -= LogCallbackHandler;
		}
		
	}

	void OnDestroy()
	{
		if (isOpened)
		{
			isOpened = false;
			Show("关闭日志(OnDestroy)");
			Application.logMessageReceived -= LogCallbackHandler;
		}
	
	}

	public void Open()
	{
		// Activating or deactivating the object runs OnEnable or OnDisable, which starts or stops
		// log capture.
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void Show(string msg)
	{
		CDebug.Log("CLogView-->" + msg);
		txtLog.text += ("<color=green>" + msg + "</color>\n");
	}

	/// <summary>
	/// 日志输出回调
	/// </summary>
	private void LogCallbackHandler(string logString, string stackTrace, LogType type)
	{
		// Only these three log types are added to the panel, each followed by its stack trace.
		if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
		{
			txtLog.text += logString + "\n" + stackTrace + "\n";
		}
	}

}

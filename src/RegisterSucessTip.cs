/*
 * Post-registration dialog that picks one of two tip panels depending on whether a teacher card
 * was used, and closes from any of its three buttons. Closing or going home scrolls the home page
 * and raises events 1101 and 1201. Going to user info raises only 1201, then runs CallBACK.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegisterSucessTip : MonoBehaviour 
{

	public Button			m_btnCloseWindow;
	public Button			m_btnStartIndex;
	public Button			m_btnGouserInfo;

	public GameObject		m_DeTips;
	public GameObject		m_TeacherCardTips;

	/// <summary>
	/// Optional action run after the dialog hides, when the user chooses to edit their info.
	/// </summary>
	public System.Action	CallBACK;

	
	void Start () 
	{
		m_btnCloseWindow.onClick.AddListener (() => {OnFinishRegister (); gameObject.SetActive (false);});
		m_btnStartIndex.onClick.AddListener (() => {GoHomePage ();});
		m_btnGouserInfo.onClick.AddListener(() => {GoUpdateInfo ();});
	}

	public void InitRegisterSucessTip(bool isTeacherCard)
	{
		m_DeTips.SetActive (!isTeacherCard);
		m_TeacherCardTips.SetActive (isTeacherCard);
	}

	void OnFinishRegister()
	{
		// Scrolls the home page by the stored previous page height.
		EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float> (UpdateEvent.HOMEPAGE_SCROLLHORIZONTAL_BYVALUE, CHomePageWindow.instance.m_PrePageWindowSize.y);

		EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange (1101);
		EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange (1201);
	}

	void GoHomePage()
	{
		OnFinishRegister ();
		gameObject.SetActive (false);
	}

	void GoUpdateInfo()
	{
		EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange (1201);
		gameObject.SetActive (false);
		CallBACK?.Invoke ();
	}
}

/*
 * Shows a guide text with narration whose playback waits for a start signal. Init fills the text,
 * pauses the animator and fetches the audio clip. Update starts the animator once CGameManager
 * raises its flag. Playback happens whichever of the clip and the flag arrives second. The audio
 * listener is registered in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScienceGudieWindow : MonoBehaviour, IOcInterface
{
	public Text m_text;

	public AudioSource m_audioSource;

	public Animator animator;

	private void Start()
	{
		Singleton<EventMgr>.GetInst().AddEventListener(EventID.Event_IsOpenAudio, IsOpenAudio);
	}

	public void Init(string text, string audioPath)
	{
		// Literal backslash-n sequences in the text are turned into real line breaks.
		m_text.text = "<color=#00000000>颜色</color>" + text.Replace("\\n", "\n");
		animator.speed = 0f;
		Singleton<NetworkMgr>.GetInst().GetAudioClip(audioPath, delegate(bool isSuccess, string msg, AudioClip clip)
		{
			if (clip != null)
			{
				m_audioSource.clip = clip;
				// If the start flag was handled before the clip arrived, the clip starts playing
				// here.
				if (animator.speed > 0f)
				{
					IsOpenAudio();
				}
			}
		}, AudioType.OGGVORBIS);
	}

	private void Update()
	{
		if (CGameManager.instance.isSuccessEnterKnowleage)
		{
			Debug.LogError("CGameManager.instance.isSuccessEnterKnowleage" + CGameManager.instance.isSuccessEnterKnowleage);
			animator.speed = 1f;
			if (m_audioSource.clip != null)
			{
				IsOpenAudio();
			}
			// Clearing the flag makes this a one-time start rather than replaying every frame.
			CGameManager.instance.isSuccessEnterKnowleage = false;
		}
	}

	public void OcResponse(bool vlaue)
	{
		Debug.LogError("vlaue" + vlaue);
		base.gameObject.SetActive(vlaue);
		if (vlaue)
		{
			// Showing the window raises the audio event, which calls IsOpenAudio through the
			// listener added in Start.
			Singleton<EventMgr>.GetInst().EventTrigger(EventID.Event_IsOpenAudio);
		}
	}

	public void IsOpenAudio()
	{
		// The user's voice setting decides play or pause, so this also serves as a toggle when the
		// setting changes.
		if (CUserInfoManager.instance.IsOpenVoice)
		{
			m_audioSource.Play();
		}
		else
		{
			m_audioSource.Pause();
		}
	}

	private void OnDestroy()
	{
		Singleton<EventMgr>.GetInst().RemoveEventListener(EventID.Event_IsOpenAudio, IsOpenAudio);
	}
}

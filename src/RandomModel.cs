using UnityEngine;

public class RandomModel : MonoBehaviour
{
	public Transform panrentTransfrom;

	private GameObject[] m_model;

	public int indexModel = -1;

	private void Awake()
	{
		m_model = new GameObject[panrentTransfrom.childCount];
		for (int i = 0; i < m_model.Length; i++)
		{
			m_model[i] = panrentTransfrom.GetChild(i).gameObject;
		}
	}

	/// <summary>
	/// indexModel is drawn from 0 to 4 only, so the parent needs at least 5 children, and children
	/// after the fifth are never shown.
	/// </summary>
	private void OnEnable()
	{
		for (int i = 0; i < m_model.Length; i++)
		{
			m_model[i].SetActive(value: false);
		}
		indexModel = Random.Range(0, 5);
		m_model[indexModel].SetActive(value: true);
	}
}

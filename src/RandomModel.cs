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
	/// Shows one child of the parent, drawn at random each time this is enabled.
	/// </summary>
	private void OnEnable()
	{
		for (int i = 0; i < m_model.Length; i++)
		{
			m_model[i].SetActive(value: false);
		}
		indexModel = Random.Range(0, m_model.Length);
		m_model[indexModel].SetActive(value: true);
	}
}

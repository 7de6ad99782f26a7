/*
 * Data holder pairing a knowledge id and key with its book.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class SearchKey
{
    public int m_Kid;
    public string m_strKey = string.Empty;
    public string m_strBookName = string.Empty;
    public int m_nBookId;
}

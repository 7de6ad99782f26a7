/*
 * Holds one book's fields: id, name, image address and loaded Sprite, publisher, lock and buy
 * flags, display order and search fields.
 */
using UnityEngine;

public class CBookInfo
{
    public int m_nBookID;
    public string m_strBookName = string.Empty;
    public string m_strImageUrl = string.Empty;
    public string m_strPublisher = string.Empty;
    public Sprite m_Image;
    public bool m_isLock;
    public bool m_isBuy;
    public int m_DisplayOrder;
    public bool m_isSearchTarget;
    public int m_nSearchKid;
    public string m_strSearchKidBookName = string.Empty;
}

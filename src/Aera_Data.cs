/*
 * The area (district) wheel, last of the province/city/area wheels: City_Data hands it the areas of
 * the city in its centre row through Init. Like the other wheels it shows _itemNum rows (child 3 is
 * the centre, read by DistrictShowHidden), padded with three empty rows at each end, and a vertical
 * drag of one row's height moves the list by one.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Aera_Data : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject _itemObj;
    public Transform _itemParent;
    public int _itemNum = 7;
    public float _updateLength;
    private Vector3 oldDragPos;
    private List<District> _districts = new List<District>();
    /// <summary>
    /// _nowList is the index in _districts of the entry in the top row; the centre row (child 3)
    /// shows _districts[_nowList + 3], which, after the three blank entries, is real area _nowList.
    /// </summary>
    private int _nowList = 0;

    void Awake()
    {
        for (int i = 0; i < _itemNum; ++i)
        {
            // This is the row's offset from the centre: with _itemNum 7 the integer division gives
            // 3, so i = 0..6 becomes -3..3, and only the middle row (0) keeps the prefab's colour.
            int real_i = -(_itemNum / 2) + i;
            GameObject item = Instantiate(_itemObj);
            item.SetActive(true);
            item.transform.SetParent(_itemParent);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            if (real_i != 0)
            {
                item.GetComponent<Text>().color = new Color(0, 0, 0, 0.9f - Mathf.Abs(real_i) / (_itemNum / 2 + 1) + 0.4f);
            }
            item.GetComponent<Text>().text = "";
        }
    }

    public void Init(JsonData json)
    {
        _nowList = 0;
        _districts.Clear();
        // The prefab's row height is the drag distance for one step; it is set on every Init, so
        // any value given in the inspector is replaced.
        _updateLength = _itemObj.GetComponent<RectTransform>().sizeDelta.y;
        if (int.Parse(json.TryParse("code")) != 0)
        {
            Debug.Log("District Error!" + json.TryParse("message"));
            return;
        }
        if (json.TryParse("data") == null)
        {
            return;
        }
        JsonData jsonData = json["data"];
        for (int i = 0; i < jsonData.Count + 6; ++i)
        {
            District dis = new District();
            // Three blank entries before and after the real areas let the first and last area
            // reach the centre row; for two areas the list has 8 entries, and they sit at indices
            // 3 and 4.
            bool padding = i < 3 || i > jsonData.Count - 1 + 3;
            dis.Name = padding ? "" : jsonData[i - 3]["name"].ObjToString();
            dis.Id = padding ? "" : jsonData[i - 3]["id"].ObjToString();
            _districts.Add(dis);
        }
        RefreshDataList();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        oldDragPos = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // A step needs a vertical move of at least one row height since the last step, and an
        // empty list ignores drags.
        if (Mathf.Abs(eventData.position.y - oldDragPos.y) < _updateLength || _districts.Count == 0)
        {
            return;
        }
        if (eventData.position.y > oldDragPos.y)
        {
            // With two areas (8 entries), _nowList may go from 0 to 1 but not to 2, so the centre
            // row stops on the last area.
            if (_nowList + 1 + 4 > _districts.Count - 3)
            {
                return;
            }
            _nowList++;
        }
        else
        {
            if (_nowList - 1 < 0)
            {
                return;
            }
            _nowList--;
        }
        RefreshDataList();
        // Resetting the start point means each further step needs another full row of movement.
        oldDragPos = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void RefreshDataList()
    {
        for (int i = _nowList; i < _itemNum + _nowList; ++i)
        {
            _itemParent.GetChild(i - _nowList).GetComponent<Text>().text = i < _districts.Count ? _districts[i].Name : "";
        }
        _itemParent.GetChild(3).GetComponent<Text>().fontSize = 46;
    }
}

/*
 * Drives the city column of a three-column district picker: a vertical list of seven text rows
 * that the user scrolls by dragging. Init takes a server reply, pads the district list with three
 * blank entries at each end and fills the rows. The row at child index 3 shows the selected entry,
 * _districts[_nowList + 3]. Each drag step of one row height moves _nowList by one. When a drag
 * that stepped ends, or on a click, the selected entry's id goes to PostMgr.GetDistrict with the
 * area view's Aera_Data.Init as the callback.
 */
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
// 市下拉滚动框 名称
public class City_Data : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler,IPointerClickHandler  {
    /// <summary>
    /// 对象池中复制出来的物体（必须包含radio组件）
    /// </summary>
    public GameObject _itemObj;
    // 物体复制的目标父级
    public Transform _itemParent;
    /// <summary>
    /// 可见的物体个数
    /// </summary>
    public int _itemNum = 7;
    // 拖拽开始时的坐标（用于判断）
    private Vector3 oldDragPos;
    //出发更新的距离
    public float _updateLength;
    /// <summary>
    /// Must carry an Aera_Data component; its Init receives the district reply for the selected
    /// city.
    /// </summary>
    public GameObject _areaView;
    //滚动列表,持有的数据源
    public List<District> _districts = new List<District>();
    //记录当前选项在_districts中位置
    private int _nowList = 0;

    void Awake()
    {
        // Rows are created once here; Init and RefreshDataList only rewrite their text, so these
        // rows must be the first _itemNum children of _itemParent, in this order.
        for (int i = 0; i < _itemNum; ++i)
        {
            //根据列表长度生成与之匹配的物体 
            int real_i = -(_itemNum / 2 ) + i;
            SpawnItem(real_i, i);
        }
    }


    public void Init(JsonData json)
    {
        _nowList = 0;
        _districts.Clear();
        // A drag must cover one row height before the list steps.
        _updateLength = _itemObj.GetComponent<RectTransform>().sizeDelta.y;
        int resultcode = int.Parse(json.TryParse("code"));
        
        // A non-zero code logs the message and leaves the list empty, since it was cleared above.
        if (resultcode != 0)
        {
            string strMessage = json.TryParse("message");
            Debug.Log("District Error!" + strMessage);
            return;
        }
        if (json.TryParse("data") == null)
        {
            return;
        }
        JsonData jsonData = json["data"];
        District dis;
        // Builds Count + 6 entries: the first three and last three are blank, the rest map to
        // data[i - 3]. With 2 districts, 0–2 are blank, 3 and 4 hold data[0] and data[1], and 5–7
        // are blank, so with _nowList at 0 the first district sits in the middle row.
        for (int i = 0; i < jsonData.Count+6; ++i)
        {
            if (i < 3 || i > jsonData.Count - 1 + 6 - 3)
            {
                dis = new District();
                dis.Name = "";
                dis.Id = "";
            }
            else
            {
                dis = new District();
                dis.Name = jsonData[i-3]["name"].ObjToString();
                dis.Id = jsonData[i - 3]["id"].ObjToString();
            }

            _districts.Add(dis);
        }
        RefreshDataList();
        // Loads the areas of the entry now in the middle row, which after the reset above is the
        // first district.
        Singleton<PostMgr>.GetInst().GetDistrict(_districts[_nowList+3].Id, _areaView.GetComponent<Aera_Data>().Init);
    }

    /// <summary>
    /// 生成item队列
    /// </summary>
    /// <returns>The item.</returns>
    /// <param name="real_i">Real i.从中间的item开始，往上偏移为负，往下为正</param>
    /// <param name="i">I.在滚动框中的索引编号</param>
    GameObject SpawnItem(float real_i, int i)
    {
        GameObject item = Instantiate(_itemObj);
        item.SetActive(true);
        item.transform.SetParent(_itemParent);
        item.transform.localPosition = new Vector3(0, 0, 0);
        item.transform.localScale = new Vector3(1, 1, 1);
        item.transform.localEulerAngles = Vector3.zero;
        // Rows off the middle fade with distance: with _itemNum 7 the divisor is 3 + 1 = 4, so
        // alpha is 1.05 at distance 1, 0.8 at 2 and 0.55 at 3. The middle row keeps the prefab's
        // color.
        if (real_i != 0)
        {
            item.GetComponent<Text>().color = new Color(0, 0, 0, 0.9f - Mathf.Abs(real_i) / (_itemNum / 2+1)+0.4f);
        }
        item.GetComponent<Text>().text = "";
        return item;
    }
    bool _onClick = true;
    public void OnBeginDrag(PointerEventData eventData)
    {
        //当开始拖拽时，记录起始做坐标
        _onClick = false;
        oldDragPos = eventData.position;
    }
    public void OnDrag(PointerEventData eventData)
    {
        UpdateSelectDate(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (Mathf.Abs(oldDragPos.y - (eventData.position.y)) == 0)
        {
            Singleton<PostMgr>.GetInst().GetDistrict(_districts[_nowList + 3].Id, _areaView.GetComponent<Aera_Data>().Init);
        }
    }
    void UpdateSelectDate(PointerEventData eventData)
    {
        //如果拖拽的y轴方向距离大于设计好的更新距离则开始对dataList更新
        if (Mathf.Abs(eventData.position.y - oldDragPos.y) >= _updateLength)
        {
            if (eventData.position.y > oldDragPos.y)
            {
                // Stops once the middle row shows the last real entry: with N districts Count is N
                // + 6, so this blocks when _nowList reaches N - 1, whose middle index N + 2 holds
                // data[N - 1].
                if (_nowList + 1 + 4 > _districts.Count -3)
                {
                    return;
                }
                _nowList++;//向下拉，则减一，否则加一；
            }
            else
            {
                // At 0 the first real entry is already in the middle row.
                if (_nowList - 1 < 0)
                {
                    return;
                }
           
                _nowList--;
            }
            RefreshDataList();
            isMove = true;
            // Resetting the reference point makes a long drag step once per row height.
            oldDragPos = eventData.position;
        }
    }


    /// <summary>
    /// Fills the seven rows from _nowList onward; rows past the end of the list, including every
    /// row before Init, get empty text. Child 3 and the +3 offset used elsewhere are the middle row
    /// only when _itemNum is 7.
    /// </summary>
    public void RefreshDataList()
    {
        for (int i = _nowList; i < _itemNum + _nowList; ++i)
        {
            _itemParent.GetChild(i - _nowList).GetComponent<Text>().text = i < _districts.Count ? _districts[i].Name : "";
        }
        _itemParent.GetChild(3).GetComponent<Text>().fontSize = 46;// 把中间的文字字体变大
    }

    bool isMove = false;
    /// <summary>
    /// Only a drag that stepped at least once requests new area data; clicks are re-enabled either
    /// way.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (isMove)
        {
            Singleton<PostMgr>.GetInst().GetDistrict(_districts[_nowList + 3].Id, _areaView.GetComponent<Aera_Data>().Init);
            isMove = false;
        }
        _onClick = true;
       
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // _onClick is cleared on drag start and restored when the drag ends.
        if (_onClick && _districts.Count > _nowList + 3)
        {
            Singleton<PostMgr>.GetInst().GetDistrict(_districts[_nowList + 3].Id, _areaView.GetComponent<Aera_Data>().Init);

        }
    }
}

using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
// 省下来滚动框 名称
public class Province_Data: MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler,IPointerClickHandler  {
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
    /// Must carry a City_Data component; its Init receives the city list for the selected province.
    /// </summary>
    public GameObject _cityView;
    /// <summary>
    /// Must carry an Aera_Data component, whose rows are blanked when the province changes.
    /// </summary>
    public GameObject _areaView;
    //滚动列表,持有的数据源
    private List<District> _districts = new List<District>();
    //记录当前选项在_districts中位置
    private int _nowList = 0;

    void Awake()
    {
        _nowList = 0;
        _districts.Clear();
        // A drag must cover one row height before the list steps.
        _updateLength = _itemObj.GetComponent<RectTransform>().sizeDelta.y;
        for (int i = 0; i < _itemNum; ++i)
        {
            //根据列表长度生成与之匹配的物体 
            int real_i = -(_itemNum / 2 ) + i;
            SpawnItem(real_i, i);
        }

        // Init runs as the reply callback, and the rows exist before then because they are spawned
        // just above.
        Singleton<PostMgr>.GetInst().GetDistrict("100000", Init);
    }


    public void Init(JsonData json)
    {
        int resultcode = int.Parse(json.TryParse("code"));
        // A non-zero code logs the message and leaves every row blank.
        if (resultcode != 0)
        {
            string strMessage = json.TryParse("message");
            Debug.Log("District Error!" + strMessage);
            return;
        }
        JsonData jsonData = json["data"];
        District dis;
        // Same padding as the city column: with 3 provinces Count is 9, entries 0–2 and 6–8 are
        // blank and 3–5 hold data[0]–data[2], so the first province starts in the middle row.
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
        // Chains to the city column; its Init resets that list and then requests the areas of its
        // own first city.
        Singleton<PostMgr>.GetInst().GetDistrict(_districts[_nowList+3].Id, _cityView.GetComponent<City_Data>().Init);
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
        if (real_i != 0)
        {
            // Alpha falls with distance from the middle row: 1.05, 0.8 and 0.55 at distances 1, 2
            // and 3 when _itemNum is 7. The middle row keeps the prefab's color.
            item.GetComponent<Text>().color = new Color(0, 0, 0, 0.9f - Mathf.Abs(real_i) / (_itemNum / 2 + 1) + 0.4f);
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

    void UpdateSelectDate(PointerEventData eventData)
    {
        //如果拖拽的y轴方向距离大于设计好的更新距离则开始对dataList更新
        if (Mathf.Abs(eventData.position.y - oldDragPos.y) >= _updateLength)
        {
            if (eventData.position.y > oldDragPos.y)
            {
                // With N provinces this blocks once _nowList reaches N - 1, where the middle row
                // shows the last real province.
                if (_nowList + 1 + 4 > _districts.Count -3)
                {
                    return;
                }
                _nowList++;//向下拉，则减一，否则加一；
            }
            else
            {
                // At 0 the first real province is already in the middle row.
                if (_nowList - 1 < 0)
                {
                    return;
                }
           
                _nowList--;
            }
            isMove = true;
            RefreshDataList();
            // Resetting the reference point makes a long drag step once per row height.
            oldDragPos = eventData.position;
        }
    }


    public void RefreshDataList()
    {
        // Fills the seven rows from _nowList onward, with empty text past the end of the list.
        // Child 3 is the middle row only when _itemNum is 7.
        for (int i = _nowList; i < _itemNum + _nowList; ++i)
        {
            _itemParent.GetChild(i - _nowList).GetComponent<Text>().text = i < _districts.Count ? _districts[i].Name : "";
        }
        _itemParent.GetChild(3).GetComponent<Text>().fontSize = 46;// 把中间的文字字体变大
    }

    bool isMove = false;
    public void OnEndDrag(PointerEventData eventData)
    {
        if (isMove)
        {
            Singleton<PostMgr>.GetInst().GetDistrict(_districts[_nowList + 3].Id, _cityView.GetComponent<City_Data>().Init);
            // Blanks the area rows right away. When the city reply arrives, City_Data.Init
            // requests areas again for its first city.
            for (int i = 0; i < _areaView.GetComponent<Aera_Data>()._itemNum;++i)
            {
                _areaView.GetComponent<Aera_Data>()._itemParent.GetChild(i).GetComponent<Text>().text = "";
            }

            isMove = false;
        }
        _onClick = true;
       
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // _onClick is false between OnBeginDrag and OnEndDrag. The count check keeps the index in
        // range before the province reply has arrived.
        if (_onClick && _districts.Count > _nowList + 3)
        {
            Singleton<PostMgr>.GetInst().GetDistrict(_districts[_nowList + 3].Id, _cityView.GetComponent<City_Data>().Init);

        }
    }
}

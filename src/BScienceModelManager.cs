/*
 * Places copies of template objects under gameParent in a staged drag-and-drop exercise. Start
 * records how many children gameParent has (the templates) and the blackboard's scaled width.
 * Later copies are cloned from a template by name and placed either in a row along x on the
 * blackboard or stacked along y, offset by the number of existing copies. Next walks m_SlotTypes
 * stage by stage, switching the placement mode and showing the stage's object, while m_nIndex also
 * picks which slot hint SetSlot shows or hides.
 */
using UnityEngine;

public class BScienceModelManager : MonoBehaviour
{
    /// <summary> gameobject挂载点 </summary>
    public GameObject gameParent;

    public GameObject gameBlackBoard;
    /// <summary> 黑板滑动距离 </summary>
    private float xlength;

    /// <summary> gameobject挂载点子物体个数 </summary>
    private int initGameNum;

    /// <summary> 生成对象放置位置 </summary>
    public eScienceObjSlotTyoe m_eScienceObjSlotTyoe = eScienceObjSlotTyoe.eBlackBoard;

    /// <summary> 各阶段的放置方式(按顺序)，及各阶段要拖的物体和插槽提示 </summary>
    public eScienceObjSlotTyoe[] m_SlotTypes;
    /// <summary>
    /// m_IndexGameObjects and m_SlotGameObjects are indexed by the current stage m_nIndex, which
    /// starts at 0 and changes only in Next.
    /// </summary>
    public GameObject[] m_IndexGameObjects;
    public GameObject[] m_SlotGameObjects;
    private int m_nIndex;

    /// <summary> 音效：0 放置成功，2 砖块阶段的讲解 </summary>
    public AudioSource[] m_audioSource;

    /// <summary> 点击提示 </summary>
    public CanvasGroup chickUIMsg_CanvasGroup;

    /// <summary> 提示图片(完成后不再挡住点击) </summary>
    public UnityEngine.UI.Image m_ImageRay;

    void Start()
    {
        //获取挂载点物体个数，方便后面 “判断滑动边界”的功能
        initGameNum = gameParent.transform.childCount;
        //获取黑板滑动距离
        GetBlackBoardWidth();
    }

  

    public void GetBlackBoardWidth()
    {
        //获取点击碰撞体的xlenght,ylength
        Vector3 size1 = gameBlackBoard.GetComponent<MeshFilter>().mesh.bounds.size;
        // Width = mesh bounds x times local x scale; parent scale is not included.
        xlength = size1.x * gameBlackBoard.transform.localScale.x;
    }

    /// <summary>
    /// 创建对象
    /// </summary>
    /// <param name="path">要创建模型的路径:"Prefabs/" + item.name</param>
    /// <param name="pos">创建模型的位置</param>
    /// <param name="quaternion">创建模型的旋转</param>
    public void CreateModel(string path, Vector3 pos, Quaternion quaternion)
    {
        UIHelper.AddGameObjectChild(Resources.Load("GameObject/" + path, typeof(GameObject)) as GameObject, gameParent, pos, quaternion);
    }

    /// <summary>
    /// 获取指定对象长或高（通过设置 名字来判断） 这里主要是用于复制出来的对象定点摆放
    /// </summary>
    /// <param name="objName"></param>
    /// <returns></returns>
    public float GetLengthOfTheObjectByName(string objName)
    {
        // Searches all children, copies included, because copies keep the template's name; the
        // first match wins, and 0 is returned when no child has that name.
        float lenth = 0;
        //找到指定名字的物体
        for (int i = 0; i < gameParent.transform.childCount; i++)
        {
            if (gameParent.transform.GetChild(i).name == objName)
            {
                //获取点击碰撞体的xlenght,ylength 
                Vector3 size = gameParent.transform.GetChild(i).GetComponent<MeshFilter>().mesh.bounds.size;
                //通过当前物体的宽高 * 物体的缩放 获取真实的长宽  gram_eight.transform.localScale.y
                lenth = Utils.GetMax(size.x, size.y, size.z) * gameParent.transform.GetChild(i).localScale.x;
                return lenth;
            }
        }
        return lenth;
    }

    /// <summary>
    /// 根据物体的的名字和克复制出来的数量动态排列物体（这）
    /// 包含黑板细尺磁性圆环与小木块动态行
    /// </summary>
    /// <param name="objName"></param>
    /// <param name="count"></param>
    public Vector3 GetSlotVector(string objName, int count)
    {
        //获取指定对象长或高（通过设置 名字来判断）
        float lenth = GetLengthOfTheObjectByName(objName);
        Vector3 vector = Vector3.zero;

        // Only the first initGameNum children (the templates) are checked, and in blackboard mode
        // the last matching one sets the result; e.g. a template at x = 1 with length 0.5 and
        // count 2 gives x = 2. Outside blackboard mode the result is Vector3.zero.
        for (int i = 0; i < initGameNum; i++)
        {
            if (objName == gameParent.transform.GetChild(i).name && m_eScienceObjSlotTyoe == eScienceObjSlotTyoe.eBlackBoard)//黑板
            {
                //(这)动态位置    
                Vector3 vector3 = gameParent.transform.GetChild(i).localPosition;
                vector = new Vector3(vector3.x + count * lenth, vector3.y, vector3.z);
            }
        }
        return vector;
    }

    /// <summary>
    /// 是否达到黑板边界  false 没有达到 true 已经超出了
    /// </summary>
    /// <returns></returns>
    public bool IsAttainLenght()
    {
        //计算克总长度
        float all_lenth = 0;
        //获取点击碰撞体的xlenght,ylength
        Vector3 size = gameParent.transform.GetChild(1).GetComponent<MeshFilter>().mesh.bounds.size;
        //通过当前物体的宽高 * 物体的缩放 获取长宽
        float lenth = Utils.GetMax(size.x, size.y, size.z) * gameParent.transform.GetChild(1).localScale.x;
        // True when length * (childCount - 1) reaches the board width, using child 1 as the sample
        // size, so gameParent needs at least two children; e.g. length 0.5 with 5 children gives
        // 2.0, which is compared with xlength.
        if (all_lenth + lenth * (gameParent.transform.childCount - 1) >= xlength)//说明已经超出了
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 放置成功的音效
    /// </summary>
    public void AudioDragSuccess()
    {
        m_audioSource[0].Play();
    }

    /// <summary>
    /// 已生成的对象个数(挂载点下多出初始物体的部分)
    /// </summary>
    public int GetModelNumber()
    {
        // Counts as copies every child after the first initGameNum.
        return gameParent.transform.childCount - initGameNum;
    }

    /// <summary>
    /// 下一个生成对象的位置：黑板上横放的接在后面，竖放的往上叠
    /// </summary>
    public Vector3 GetPos(string objName)
    {
        if (m_eScienceObjSlotTyoe == eScienceObjSlotTyoe.eBlackBoard)
        {
            return GetSlotVector(objName, GetModelNumber());
        }
        // Stacked placement keeps x and z of the first matching template and raises y by one
        // object length per existing copy; e.g. y 0.2, length 0.1 and 3 copies gives 0.5.
        float lenth = GetLengthOfTheObjectByName(objName);
        for (int i = 0; i < initGameNum; i++)
        {
            if (objName == gameParent.transform.GetChild(i).name)
            {
                Vector3 vector3 = gameParent.transform.GetChild(i).localPosition;
                return new Vector3(vector3.x, vector3.y + GetModelNumber() * lenth, vector3.z);
            }
        }
        return Vector3.zero;
    }

    /// <summary>
    /// 复制挂载点下同名的初始物体，放在指定位置
    /// </summary>
    public void CreateCopyModel(string objName, Vector3 pos, Quaternion quaternion)
    {
        for (int i = 0; i < initGameNum; i++)
        {
            GameObject source = gameParent.transform.GetChild(i).gameObject;
            if (source.name == objName)
            {
                // The clone is renamed to objName so later name lookups still match it
                // (Instantiate appends "(Clone)"). It is activated in case the template is
                // inactive.
                GameObject copy = Instantiate(source, gameParent.transform);
                copy.name = objName;
                copy.SetActive(true);
                copy.transform.localPosition = pos;
                copy.transform.localRotation = quaternion;
                return;
            }
        }
    }

    /// <summary>
    /// 删除最后生成的对象(超出数量)
    /// </summary>
    public void DestroyEndChild()
    {
        Transform end = gameParent.transform.GetChild(gameParent.transform.childCount - 1);
        // Detaching first makes childCount drop at once, because Destroy only takes effect at the
        // end of the frame, so GetModelNumber and GetPos called in the same frame see the new
        // count. At least one child is required.
        end.SetParent(null);
        Destroy(end.gameObject);
    }

    /// <summary>
    /// 当前阶段的物体开始放置：收起它的插槽提示
    /// </summary>
    public void Init(GameObject dragObject)
    {
        SetSlot(false);
    }

    public void ShowSlot()
    {
        SetSlot(true);
    }

    private void SetSlot(bool isShow)
    {
        if (m_SlotGameObjects != null && m_nIndex < m_SlotGameObjects.Length)
        {
            m_SlotGameObjects[m_nIndex].SetActive(isShow);
        }
    }

    public void ShowIndexGameObject()
    {
        if (m_IndexGameObjects != null && m_nIndex < m_IndexGameObjects.Length)
        {
            m_IndexGameObjects[m_nIndex].SetActive(true);
        }
    }

    public void CloseImageRay()
    {
        if (m_ImageRay != null)
        {
            m_ImageRay.raycastTarget = false;
        }
    }

    /// <summary>
    /// 完成一个阶段后进入下一阶段(换放置方式并显示该阶段的物体)，没有下一阶段时执行 callback
    /// </summary>
    public void Next(eScienceObjSlotTyoe current, System.Action callback)
    {
        // IndexOf finds the first occurrence of current. If current is absent, the result is -1 +
        // 1 = 0, which runs callback just as the last stage does. E.g. types [A, B, C] with
        // current B gives next = 2 and switches to C.
        int next = m_SlotTypes == null ? -1 : System.Array.IndexOf(m_SlotTypes, current) + 1;
        if (next <= 0 || next >= m_SlotTypes.Length)
        {
            callback?.Invoke();
            return;
        }
        m_nIndex = next;
        m_eScienceObjSlotTyoe = m_SlotTypes[next];
        ShowIndexGameObject();
    }
}

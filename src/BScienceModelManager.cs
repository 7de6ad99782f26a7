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
        if (all_lenth + lenth * (gameParent.transform.childCount - 1) >= xlength)//说明已经超出了
        {
            return true;
        }
        return false;
    }
}

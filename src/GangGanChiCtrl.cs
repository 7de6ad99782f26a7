/*
 * Drives a balance beam: weights in famaTrans are dragged with the mouse and dropped onto points
 * along chiTrans, then ChuaFaChiZhuan tilts the beam according to the load. Awake records each
 * weight's start position and builds one Point per child of pointObj. A drop near a point stacks
 * the weight there; a drop anywhere else sends it home. Each side's load is the sum of distance
 * index times weight count, and the beam tweens toward the heavier side. While isRotate is set,
 * Update ignores drag input and moves placed weights after the shifting dongtaiPoints. ResetAll,
 * refused mid-swing, clears the points and restores the weights and the beam.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class GangGanChiCtrl : MonoBehaviour
{
    public Camera mainCamera;
    public Transform chiTrans;
    /// <summary>
    /// One entry per child of pointObj, in child order; indices 0 to 5 form the left arm and later
    /// indices the right arm.
    /// </summary>
    Point[] pointDao;
    public Transform[] famaTrans;
    /// <summary>
    /// Local positions of famaTrans captured in Awake, used to send a weight back when it is
    /// dropped away from a point or on reset.
    /// </summary>
    Vector3[] famaInitPos;
    Quaternion targetAngels;
    /// <summary>
    /// While true, Update moves placed weights with the beam instead of handling drag input.
    /// </summary>
    public bool isRotate;

    public Transform[] dongtaiPoints;
    /// <summary>
    /// World positions of dongtaiPoints captured on the first ChuaFaChiZhuan call; Update measures
    /// how far each point has moved from here.
    /// </summary>
    Vector3[] initDongTaiPos;
    private GameObject target = null;
    private Vector3 screenPosition; //点击鼠标时候Plane的屏幕坐标
    private Vector3 offset = Vector3.zero; //点击时候的偏移量
    private bool isMouseDrag = false; //鼠标是否拖拽
    private float rotateSpeed = 3.5f;
    private bool isFirstZhuan = true;

    public Transform pointObj;
    public Transform gangganchiRoot;
    private void Awake()
    {
        GetFamaInitPos();
        pointDao = new Point[pointObj.childCount];
        for (int i = 0; i < pointObj.childCount; i++)
        {

            pointDao[i] = new Point();
            pointDao[i].pointTrans = pointObj.GetChild(i).transform;
            pointDao[i].initV3 = pointObj.GetChild(i).transform.localPosition;
        }

    }
    void Start()
    {
        targetAngels = Quaternion.Euler(0, 0, -80); 
    }

    void Update()
    {
        if (isRotate)
        {
            // Left index i counts as distance i+1 and right index i as i-5, each times the number
            // of weights stacked there.
            int left = 0;
            int right = 0;
            for (int i = 0; i < pointDao.Length; i++)
            {
                if (i <= 5)
                {
                    int num = pointDao[i].GetFamaNum();
                    int zhuan =(i + 1) * num;
                    left += zhuan;
                }
                else
                {
                    int num = pointDao[i].GetFamaNum();
                    int zhuan = (i - 5) * num;
                    right += zhuan;
                }

            }
            float dis = Mathf.Abs(left - right) * 20;
            if (dis > 80)
            {
                dis = 80;
            }
            for (int i = 0; i < initDongTaiPos.Length; i++)
            {
                // These are absolute distances only; the sign for each arm comes from which side
                // is heavier below.
                float disY = Mathf.Abs(initDongTaiPos[i].y - dongtaiPoints[i].position.y);
                float disX = Mathf.Abs(initDongTaiPos[i].x - dongtaiPoints[i].position.x);
                if (left < right)
                {
                    // Right side heavier: left-arm weights shift by (+disX, +disY) and right-arm
                    // weights by (-disX, -disY).
                    if (i <= 5)
                    {
                        // dongtaiPoints index i is paired with pointDao index i; this guard covers
                        // dongtaiPoints being longer.
                        if (pointDao.Length > i)
                        {
                            if (pointDao[i].isHaveFama())
                            {
                                pointDao[i].DongTaiYiDong(disY, disX);
                            }
                        }
                    }
                    else if (i > 5)
                    {
                        if (pointDao.Length > i)
                        {
                            if (pointDao[i].isHaveFama())
                            {
                                pointDao[i].DongTaiYiDong(-disY, -disX);
                            }
                        }
                    }
                }
                else if (left > right)
                {
                    // Left side heavier: left-arm weights shift by (+disX, -disY) and right-arm
                    // weights by (-disX, +disY).
                    if (i <= 5)
                    {
                        if (pointDao.Length > i)
                        {
                            if (pointDao[i].isHaveFama())
                            {
                                pointDao[i].DongTaiYiDong(-disY, disX);
                            }
                        }
                    }
                    else if (i > 5)
                    {
                        if (pointDao.Length > i)
                        {
                            if (pointDao[i].isHaveFama())
                            {
                                pointDao[i].DongTaiYiDong(disY, -disX);
                            }
                        }
                    }
                }
                else if (left == right)
                {

                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                target = ReturnClickedObject(out hit);
                if (target != null)
                {
                    // Weights already on a point cannot be picked up again; only ResetAll frees
                    // them.
                    if (GetComponent<GangGanChiCtrl>().IsHaveSet(target))
                    {
                        return;
                    }
                    // screenPosition.z keeps the drag at the object's depth from the camera, and
                    // offset keeps the grabbed spot under the cursor instead of snapping the
                    // object's centre to it.
                    isMouseDrag = true;
                    //将物体由世界坐标系转为屏幕坐标系  
                    screenPosition = mainCamera.WorldToScreenPoint(target.transform.position);
                    //屏幕坐标系转世界坐标系  
                    offset = target.transform.position - mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPosition.z));
                }

            }
            if (Input.GetMouseButtonUp(0))
            {
                isMouseDrag = false;
                if (target != null)
                {
                    // Releasing over an already placed weight does nothing; otherwise the weight
                    // is snapped to a point or sent home.
                    if (GetComponent<GangGanChiCtrl>().IsHaveSet(target))
                    {
                        return;
                    }
                    CheckPointDis();
                }
               
            }
            if (isMouseDrag)
            {
                //当鼠标左键拖拽时
                //保持z轴不变，构造出新的Vector3
                Vector3 mousePos = new Vector3(Input.mousePosition.x,Input.mousePosition.y,screenPosition.z);
                //把新构造出来的Vector3由屏幕坐标系转换为世界坐标系并且赋值给当前拖拽物体  
                Vector3 currentPos = mainCamera.ScreenToWorldPoint(mousePos)+offset;
                // The 0.18 lift raises the dragged weight above the cursor-derived position.
                target.transform.position = currentPos+new Vector3(0,0.18f,0);
            }
        }
    }

    public void SetFamaByPointDis(GameObject target)
    {
        Point point = null;
        // 10000 is a sentinel larger than any expected distance, so the first point becomes the
        // candidate unless it is that far away.
        float dis = 10000;
        for (int i = 0; i < pointDao.Length; i++)
        {
            if (dis > Vector3.Distance(target.transform.position, pointDao[i].pointTrans.transform.position))
            {
                dis = Vector3.Distance(target.transform.position, pointDao[i].pointTrans.transform.position);
                point = pointDao[i];
            }
        }
        // Only a drop within 0.15 world units of the nearest point places the weight: 0.12 away
        // snaps onto it, 0.2 away sends it back.
        if (point != null && dis <= 0.15f)
        {
            point.AddOneFama(target);
        }
        else
        {
            ResetFamaInitPos(target.name);
        }
    }

    public void SetFamaByFamaDis(GameObject target)
    {
        string name = string.Empty;
        float dis = 10000;
        for (int i = 0; i < famaTrans.Length; i++)
        {
            if (famaTrans[i].name.Equals(target.name))
            {
                continue;
            }
            if (dis > Vector3.Distance(target.transform.position, famaTrans[i].transform.position))
            {
                dis = Vector3.Distance(target.transform.position, famaTrans[i].transform.position);
                name = famaTrans[i].name;

            }
        }
        if (name != string.Empty && dis <= 0.15f)
        {
            Point targetPoint = GetPointByFamanName(name);
        }



    }
    /// <summary>
    /// Matches by name, so any object sharing a placed weight's name also counts as placed.
    /// </summary>
    public bool IsHaveSet(GameObject target)
    {
        for (int i = 0; i < pointDao.Length; i++)
        {
            if (pointDao[i].CheckIsHave(target.name))
            {
                return true;
            }
        }
        return false;
    }

    Point GetPointByFamanName(string name)
    {
        for (int i = 0; i < pointDao.Length; i++)
        {
            if (pointDao[i].CheckIsHave(name))
            {
                return pointDao[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Tilts the beam by 20 degrees per unit of imbalance, capped at 80; e.g. left 3 and right 1
    /// give |3-1|*20 = 40 degrees, positive z because the left is heavier.
    /// </summary>
    public void ChuaFaChiZhuan()
    {
        // The rest positions of dongtaiPoints are taken once, before the beam has ever turned, and
        // ResetAll does not refresh them.
        if (isFirstZhuan)
        {
            initDongTaiPos = new Vector3[dongtaiPoints.Length];
            for (int i = 0; i < dongtaiPoints.Length; i++)
            {
                initDongTaiPos[i] = dongtaiPoints[i].position;

            }
            isFirstZhuan = false;
        }

        int left = 0;
        int right = 0;
        for (int i = 0; i < pointDao.Length; i++)
        {
            if (i <= 5)
            {
                int num = pointDao[i].GetFamaNum();
                int zhuan = (i + 1) * num;
                left += zhuan;
            }
            else
            {
                int num = pointDao[i].GetFamaNum();
                int zhuan = (i - 5) * num;
                right += zhuan;
            }
        }
        float dis = Mathf.Abs(left - right) * 20;
        if (dis > 80)
        {
            dis = 80;
        }
        // Moving weights under gangganchiRoot keeps them from rotating with the beam; Update then
        // translates them after the moving reference points.
        for (int i = 0; i < pointDao.Length; i++)
        {
            for (int j = 0; j < pointDao[i].haveFamas.Count; j++)
            {
                pointDao[i].haveFamas[j].transform.SetParent(gangganchiRoot.transform);
            }
        }
        if (left > right)
        {
            targetAngels = Quaternion.Euler(0, 0, dis);
            isRotate = true;
            chiTrans.DOLocalRotateQuaternion(targetAngels, 1).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                isRotate = false;
            });

        }
        else if (left < right)
        {
            targetAngels = Quaternion.Euler(0, 0, -dis);
            isRotate = true;
            chiTrans.DOLocalRotateQuaternion(targetAngels, 1).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                isRotate = false;
            });
        }
        else
        {
            // Balanced loads give a short wobble of +2, then -2, then 0 degrees, with the weights
            // parented to the beam so they rotate along.
            float dis1 = 2;
            targetAngels = Quaternion.Euler(0, 0, dis1);
            Quaternion targetAngels1 = Quaternion.Euler(0, 0, -dis1);
            Quaternion targetAngels2 = Quaternion.Euler(0, 0, 0);
            for (int i = 0; i < pointDao.Length; i++)
            {
                for (int j = 0; j < pointDao[i].haveFamas.Count; j++)
                {
                    pointDao[i].haveFamas[j].transform.SetParent(chiTrans);
                }
            }
            isRotate = true;
            //第一个动作  正转
            chiTrans.DOLocalRotateQuaternion(targetAngels, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
            {

                ///第一次反转
                chiTrans.DOLocalRotateQuaternion(targetAngels1, 0.4f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    //第二次正转
                    chiTrans.DOLocalRotateQuaternion(targetAngels2, 0.5f).SetEase(Ease.Linear);
                    // isRotate clears as soon as the final 0.5 s tween starts rather than when it
                    // ends.
                    isRotate = false;
                });

            });

        }


    }

    public void ResetAll()
    {
        // Refused during a swing so the tween and Update's repositioning do not overwrite the
        // reset.
        if (isRotate)
        {
            return;
        }
        /////重置
        for (int i = 0; i < pointDao.Length; i++)
        {
            for (int j = 0; j < pointDao[i].haveFamas.Count; j++)
            {
               
                    pointDao[i].haveFamas[j].transform.SetParent(gangganchiRoot.transform);           
            }
        }
        for (int i = 0; i < famaTrans.Length; i++)
        {
            famaTrans[i].transform.localPosition = famaInitPos[i];
        }
        for (int i = 0; i < pointDao.Length; i++)
        {
            // Clearing the points also resets their captured bases and their lowered positions.
            pointDao[i].RestData();
        }
        isRotate = false;
        chiTrans.transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    public void ResetFamaInitPos(string selectName)
    {
        Debug.LogError(selectName);
        // An unknown name leaves every weight where it is.
        int index = -1;
        for (int i = 0; i < famaTrans.Length; i++)
        {
            if (famaTrans[i].name.Equals(selectName))
            {
                index = i;
                break;
            }
        }
        if (index != -1)
        {
            if (famaInitPos.Length >= index)
            {
                famaTrans[index].transform.localPosition = famaInitPos[index];
            }
        }
    }

    void GetFamaInitPos()
    {
        famaInitPos = new Vector3[famaTrans.Length];
        for (int i = 0; i < famaTrans.Length; i++)
        {
            famaInitPos[i] = famaTrans[i].localPosition;
        }
    }

    //Object Click Check

    /// <summary>
    /// 返回被单击的物体
    /// </summary>
    private GameObject ReturnClickedObject(out RaycastHit hit)
    {
        GameObject target = null;
        // Returns the object of the first collider hit under the cursor, or null when nothing is
        // hit.
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray.origin, ray.direction * 1000, out hit))
        {
            target = hit.collider.gameObject;
        }
        return target;
    }

    void CheckPointDis()
    {
        GetComponent<GangGanChiCtrl>().SetFamaByPointDis(target);
    }

    /// <summary>
    /// One drop slot on the beam, with the weights stacked on it.
    /// </summary>
    class Point
    {
        public Transform pointTrans;
        public Vector3 initV3;
        /// <summary>
        /// Index order lines up with initFamaTransDongTai, whose entries are captured per index.
        /// </summary>
        public List<GameObject> haveFamas = new List<GameObject>();
        Vector3[] initFamaTrans;
         Vector3[] initFamaTransDongTai;
        bool isFirst = true;
        bool isFirstDongTai = true;
        public void AddOneFama(GameObject fama)
        {
            haveFamas.Add(fama);
            // Each added weight lowers the slot by 0.06 and lands at the new spot; e.g. a slot at
            // y 0.50 puts the first weight at 0.44 and the second at 0.38.
            pointTrans.localPosition = pointTrans.localPosition + new Vector3(0, -0.06f, 0);
            fama.transform.localPosition = pointTrans.localPosition;
        }
        public void RemoveOneFama(GameObject fama)
        {
            haveFamas.Remove(fama);
        }
        public bool CheckIsHave(string name)
        {
            for (int i = 0; i < haveFamas.Count; i++)
            {
                if (haveFamas[i].name.Equals(name))
                {
                    return true;
                }
            }
            return false;

        }
        public int GetFamaNum()
        {
            return haveFamas.Count;
        }
        public void SetMafaDongTai(float num)
        {
            //一次有效
            if (isFirst)
            {
                initFamaTrans = new Vector3[haveFamas.Count];
                for (int i = 0; i < haveFamas.Count; i++)
                {
                    initFamaTrans[i] = haveFamas[i].transform.localPosition;
                }
                isFirst = false;
            }
            if (haveFamas.Count > 0)
            {
                for (int i = 0; i < haveFamas.Count; i++)
                {
                    haveFamas[i].transform.localPosition = initFamaTrans[i] + new Vector3(0, num, 0);
                }
            }
        }


        public void RestData()
        {
            haveFamas.Clear();
            haveFamas = null;
            // A fresh list plus the reset flags make the next DongTaiYiDong capture new bases from
            // index 0.
            haveFamas = new List<GameObject>();
          
            // initV3 undoes all the 0.06 drops made by AddOneFama.
            pointTrans.localPosition = initV3;
            isFirst = true;

            isFirstDongTai = true;
        }
        public bool isHaveFama()
        {
            if (haveFamas != null)
            {
                if (haveFamas.Count > 0)
                {
                    return true;
                }
            }
                return false;
        }

        /// <summary>
        /// The base positions are captured on the first call after each reset. Weights added after
        /// that call get their entry in initFamaTransDongTai on the next call.
        /// </summary>
        public void DongTaiYiDong(float dis,float hDis)
        {
            //一次有效
            if (isFirstDongTai || initFamaTransDongTai.Length < haveFamas.Count)
            {
                // Array.Resize also creates the array when it is still null on the first call.
                int start = isFirstDongTai ? 0 : initFamaTransDongTai.Length;
                Array.Resize(ref initFamaTransDongTai, haveFamas.Count);
                for (int i = start; i < haveFamas.Count; i++)
                {
                    initFamaTransDongTai[i] = haveFamas[i].transform.localPosition;
                }
                isFirstDongTai = false;
            }
            if (haveFamas.Count > 0)
            {
                for (int i = 0; i < haveFamas.Count; i++)
                {
                    // Offsets are applied to fixed bases, not accumulated, so calling this every
                    // frame does not drift.
                    haveFamas[i].transform.localPosition = initFamaTransDongTai[i] + new Vector3(hDis, dis, 0);
                }
            }
        }

    }
}

/*
 * Runs a step-by-step assembly experiment. Each frame, Step pairs drag images under the scene
 * object named Assembly with the models in modlelist by index. It reveals a model once its image
 * and every earlier image are gone, and it moves the hint box and drop targets along. When the
 * last model appears, it starts the fire and flame chain. Update then runs per-experiment checks
 * that act only when objects with particular names exist. InitStep restores the start state; it
 * runs on Awake and whenever isReset is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Physics_Assemble : MonoBehaviour {
    /// <summary>
    /// Image k belongs to modlelist[k], so both lists must have the same length and order, or Step
    /// indexes past an end.
    /// </summary>
    List<Transform> imagelist = new List<Transform>();
    public List<Transform> modlelist = new List<Transform>();
    static List<Vector3> theModlePos = new List<Vector3>();

    //组装指示性按钮
    PointerEventData eventData = null;
    public GameObject tip;//提示框架
    public Text board;//提示公告
    /// <summary>
    /// Hint texts: lable[0] comes first, lable[k] shows when model k is next, and the last entry is
    /// the fire hint, so at least modlelist.Count entries are needed.
    /// </summary>
    public string[] lable;//提示标签

    public Camera theCamera;
    /// <summary>
    /// Set from outside to restart; the next Update calls InitStep, which clears it.
    /// </summary>
    public bool isReset;
    public bool isFinish;
    public GameObject theFire;
    public GameObject theFlame;

    //水沸腾专属按钮
    public GameObject[] hideModle;
    public GameObject[] showModle;

    /// <summary>
    /// Keeps FireUp to one call per reset, even though the finishing branch in Step repeats every
    /// frame.
    /// </summary>
    bool condition = false;
    private bool blockCeSu=false;
    bool resetCamera = false;
    public GameObject bujianUI;
    public GameObject lableBack;
    public GameObject fenxiBut;
    public GameObject jinShu1;
    public GameObject jinShu2;
    bool isChangeOfState;//是否更改过物态变化
    GameObject ceSu;
    AnimationState ceSu_State;
    List<string> ceSu_AnimationClipNames = new List<string>();
    /// <summary>
    /// Stage of the average-speed run, 0 to 3; the for loops here declare their own i and leave it
    /// alone.
    /// </summary>
    int i;
    float t=0;

    // Use this for initialization
    void Awake () {
        // Runs before Start fills imagelist, so at this point only the models, hint and fire are
        // reset.
        InitStep();
        

	}

    void Start () {
        GameObject assembly = GameObject.Find("Assembly");
        // Every direct child of Assembly becomes a draggable image and, in the same order, an
        // entry of imagelist.
        foreach (Transform item in assembly.transform)
        {
            item.gameObject.AddComponent<Physics_UIDragAndDrop>();
        }
        InitList(assembly.transform, imagelist);
    }
	
	// Update is called once per frame
	void Update () {
        Step();
        if (isReset)
        {
            InitStep();
        }
        if (theFlame != null)
        {
            // State-change experiment: once the flame is lit, swap to the demonstration models,
            // hide the part UI, start the timer and, the first time, place the camera at
            // WatchBeginPos aimed at WatchCenter.
            if (theFlame.gameObject.activeInHierarchy &&GameObject.Find("物态变化"))
            {
                Showing();
                lableBack.gameObject.SetActive(false);
                bujianUI.gameObject.SetActive(false);
                GetComponent<Physics_Timer>().enabled = true;
                if (!resetCamera)
                {
                    theCamera.transform.localPosition = GameObject.Find("WatchBeginPos").transform.position;
                    theCamera.GetComponent<CameraControl>().SetWatchTagetObject(GameObject.Find("WatchCenter"));
                    theCamera.GetComponent<CameraControl>().ResetControl();
                    resetCamera = true;
                }

            }
            // Convex-lens experiment: while the flame burns, show the light-screen parts and the
            // height hint, then switch to the demonstration view once t reaches 4 seconds.
            if (theFlame.gameObject.activeInHierarchy && GameObject.Find("光学透镜")&& GameObject.Find("凸透镜成像"))
            {
                GameObject.Find("guangping-zuzhuang").transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
                board.text = "第六步：调整高度将光屏、凸透镜、蜡烛的中心大致在同一高度";
                GameObject.Find("guangping-zuzhuang").transform.GetChild(1).gameObject.SetActive(true);
                // Frame time accumulates, so at 60 frames per second the switch comes after about
                // 240 frames; t then returns to 0 and the wait repeats.
                t += Time.deltaTime;
                if (t>=4)
                {
                    Showing();
                    lableBack.gameObject.SetActive(false);
                    bujianUI.gameObject.SetActive(false);
                    if (!resetCamera)
                    {
                        theCamera.transform.localPosition = GameObject.Find("WatchBeginPos").transform.position;
                        theCamera.GetComponent<CameraControl>().SetWatchTagetObject(GameObject.Find("WatchCenter"));
                        theCamera.GetComponent<CameraControl>().ResetControl();
                        resetCamera = true;
                    }
                    t = 0;
                }
            }
            


        }
        ShowFenXiBut();
        ShowHaiBoText();
        ShowWaterText();
        ShowAverageSpeed();

    }

    void InitList(Transform go, List<Transform> list)
    {
        for (int i = 0; i < go.transform.childCount; i++)
        {
            go.transform.GetChild(i).gameObject.SetActive(true);
            list.Add(go.transform.GetChild(i));
        }
    }

    /// <summary>
    /// Keeps assembly in order: a hidden image counts as placed, and its model appears only if the
    /// image before it is hidden too.
    /// </summary>
    void Step()
    {
        Transform[] imgs = imagelist.ToArray();
        Transform[] modles = modlelist.ToArray();

        for (int i = 0; i < imgs.Length; i++)
        {
            if (i==0)
            {
                if (!imgs[i].gameObject.activeInHierarchy)
                {
                    modles[i].gameObject.SetActive(true);
                }
            }
            else if (i>0)
            {
                // Example: with images 0 and 1 gone and image 2 still showing, models 0 and 1 are
                // shown and model 2 stays hidden.
                if (!imgs[i].gameObject.activeInHierarchy && !imgs[i-1].gameObject.activeInHierarchy)
                {
                    modles[i].gameObject.SetActive(true);
                }
                else if (!imgs[i].gameObject.activeInHierarchy && imgs[i - 1].gameObject.activeInHierarchy)
                {
                    // Image k vanished while image k-1 still shows, so it was placed out of turn
                    // and is put back.
                    imgs[i].gameObject.SetActive(true);
                    Debug.LogError("错误");
                }
            }
              
        }

        // Sends each image's drop target to its model's current screen position, and moves the
        // hint box to the next model to place.
        for (int i = 0; i < modles.Length; i++)
        {
            Vector3 screenPos = theCamera.WorldToScreenPoint(modles[i].position);
            imgs[i].GetComponent<Physics_UIDragAndDrop>().endX = screenPos.x;
            imgs[i].GetComponent<Physics_UIDragAndDrop>().endY = screenPos.y;
            if (tip != null)
            {
                if (!modles[0].gameObject.activeInHierarchy)
                {
                    board.text = lable[0];
                    tip.transform.position = theCamera.WorldToScreenPoint(modles[0].position);
                }
                // Later models overwrite earlier ones, so the hint lands after the last shown
                // model; with models 0 and 1 shown, lable[2] appears at model 2.
                if (modles[i].gameObject.activeInHierarchy && i < modles.Length - 1)
                {
                    board.text = lable[i + 1];
                    tip.transform.position = theCamera.WorldToScreenPoint(modles[i + 1].position);
                    // Once all models are shown, this chain runs for every earlier shown model on
                    // each frame, so DetectionFire repeats while condition limits FireUp to once.
                    if (modles[modles.Length - 1].gameObject.activeInHierarchy)
                    {
                        tip.gameObject.SetActive(false);
                        Debug.LogError("全部已完成");
                        PlaneMirrorImaging();
                        if (!condition)
                        {
                            FireUp();
                            condition = true;
                        }
                        DetectionFire();
                    }
                }
            }
            else
            {
                Debug.LogError("当前无提示");
            }

        }

    }

    /// <summary>
    /// Returns the experiment to its start: demonstration models hidden, all models off, all images
    /// back, first hint shown, and stage and timer zeroed.
    /// </summary>
    public void InitStep()
    {
        condition = false;
        i = 0;
        t = 0;
        resetCamera = false;
        Hiding();
        for (int i = 0; i < modlelist.Count; i++)
        {
            modlelist[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < imagelist.Count; i++)
        {
            imagelist[i].gameObject.SetActive(true);
        }
        if (tip!=null)
        {
            tip.gameObject.SetActive(true);
            board.text = lable[0];
        }

        isReset = false;
        // Experiments without both a fire and a flame stop here; otherwise both are hidden, and
        // the fire gets a drag component for the lighting step.
        if (theFire==null||theFlame==null)
        {
            return;
        }
        if (theFire!=null&&theFlame!=null)
        {
            theFire.gameObject.SetActive(false);
            theFlame.gameObject.SetActive(false);
            theFire.gameObject.AddComponent<Physics_UIDragAndDrop>();
        }
    }

    /// <summary>
    /// Shows the fire item and points its drop target at the flame's screen position.
    /// </summary>
    public void FireUp()
    {//进行打火操作
        if (theFire == null || theFlame == null)
        {
            return;
        }
        if (theFire != null && theFlame != null)
        {
            theFire.gameObject.SetActive(true);
            Vector3 theScreenPos = theCamera.WorldToScreenPoint(theFlame.transform.position);
            theFire.GetComponent<Physics_UIDragAndDrop>().endX = theScreenPos.x;
            theFire.GetComponent<Physics_UIDragAndDrop>().endY = theScreenPos.y;
        }
    }

    /// <summary>
    /// An inactive fire counts as the lighting being done, so the flame is shown and the hint
    /// hidden; while the fire is still active, the flame stays off and the last hint points at it.
    /// </summary>
    public void DetectionFire()
    {//检查火焰是否标定完成
        if (theFire == null || theFlame == null)
        {
            return;
        }
        if (theFire != null&&theFlame!=null)
        {
            tip.gameObject.SetActive(true);
            tip.transform.position = theCamera.WorldToScreenPoint(theFlame.transform.position);
            board.text = lable[lable.Length-1];
            if (!theFire.activeInHierarchy)
            {
                theFlame.gameObject.SetActive(true);
                tip.gameObject.SetActive(false);
            }
            else
            {
                theFlame.gameObject.SetActive(false);
            }
        }
    }

    public void Showing()
    {//水沸腾专属
        if (showModle.Length>0 &&hideModle.Length>0)
        {
            for (int i = 0; i < hideModle.Length; i++)
            {
                hideModle[i].SetActive(false);
            }
            for (int i = 0; i < showModle.Length; i++)
            {
                showModle[i].SetActive(true);
            }
        }
        else
        {
            return;
        }
        
    }

    /// <summary>
    /// Reverse of Showing. It also restores the label and part UI and stops the timer with
    /// remainTime at 0, but only when both arrays are non-empty.
    /// </summary>
    public void Hiding()
    {//水沸腾专属
        if (showModle.Length>0 &&hideModle.Length>0)
        {
            for (int i = 0; i < hideModle.Length; i++)
            {
                hideModle[i].SetActive(true);
            }
            for (int i = 0; i < showModle.Length; i++)
            {
                showModle[i].SetActive(false);
            }
            lableBack.gameObject.SetActive(true);
            bujianUI.gameObject.SetActive(true);
            GetComponent<Physics_Timer>().enabled = false;
            GetComponent<Physics_Timer>().remainTime = 0;
        }
        else
        {
            return;
        }
    }

    public void ShowFenXiBut()
    {//物态变化专属
        if (fenxiBut!=null)
        {
            float remaintime = GetComponent<Physics_Timer>().remainTime;
            float maxTime = GetComponent<Physics_Timer>().maxTime;
            // The button appears once remainTime reaches maxTime; nothing here hides it again.
            if (remaintime>=maxTime)
            {
                fenxiBut.SetActive(true);
            }
        }
        else
        {
            return;
        }
    }
    public void PlaneMirrorImaging()
    {
        if (GameObject.Find("平面镜成像")==null)
        {
            return;
        }
        Showing();

    }
    public void ShowHaiBoText()
    {
        if(GameObject.Find("haibo-Zhanshi") !=null)
        {
            Debug.Log("海波石蜡");
            float remaintime = GetComponent<Physics_Timer>().remainTime;
            
                // The note shows only for remainTime in [120, 240): at 150 the melting note is
                // visible, and at 240 the label hides again.
                if (remaintime>= 120&& remaintime < 240)
            {
                lableBack.SetActive(true);
                board.text = "此时海波开始融化，温度保持不变，石蜡温度持续上升。";
            }
            else
            {
                lableBack.SetActive(false);
            }
        }
        else
        {
            return;
        }
        
    }


    public void ShowWaterText()
    {
        if (GameObject.Find("shuiFT-Zhanshi")!=null)
        {
            Animation anim1 = GameObject.Find("shuiFT-Zhanshi").GetComponent<Animation>();
            // This clip must exist on the animation; its speed is set to 0.2 again on every frame.
            anim1["C2030301"].speed = 0.2f;
            Debug.Log("水沸腾");
            lableBack.SetActive(true);
            // The pre-boiling note is written every frame and replaced only for remainTime in
            // [180, 360), so at 400 the pre-boiling note returns.
            board.text = "沸腾前，温度上升，烧杯底部产生少量气泡上升过程中未到液面就消失。";
            float remaintime = GetComponent<Physics_Timer>().remainTime;
            if (remaintime >= 180 && remaintime < 360)
            {
                board.text = "沸腾中，继续加热，温度不变，烧杯底部产生大量气泡，上升过程中逐渐变大，到达页面后破裂";
            }
            
        }
        else
        {
            return;
        }
    }

    public void ShowAverageSpeed()
    {
        if (GameObject.Find("测平均速度")!=null)
        {
            Debug.Log("测平均速度");
            if (modlelist[modlelist.Count-1].gameObject.activeInHierarchy)
            {
                Showing();
            }
            if (GameObject.Find("cepingjunsudu-zhanshi")!=null)
            {
                board.text = "第四步：点击触发按钮记录小车静止滑下撞击挡板的时间";
                ceSu = GameObject.Find("cepingjunsudu-zhanshi");
                // Clip names are rebuilt from the Animation's states every frame. Play, Next and
                // Last read them by index and use the ceSu found here, so they must not run before
                // this branch has.
                ceSu_AnimationClipNames.Clear();
                foreach (AnimationState item in ceSu.GetComponent<Animation>())
                {
                    ceSu_AnimationClipNames.Add(item.name);
                }
                Debug.Log(i);
                // Stage i picks the hint, overriding the step-four text above. Stages 0 and 2
                // reset the timer text to 00:00 with maxTime 0, stages 1 and 3 set maxTime to 4.1
                // and 2.5, and stages 0 and 1 swap jinShu1 and jinShu2.
                switch (i)
                {
                    case 0:
                        board.text = "第五步：金属片放置斜面顶端，读出此时小车将要通过的路程并记录";
                        GameObject.Find("Timer-Text").GetComponent<Physics_SecondTimer>().maxTime = 0;
                        GameObject.Find("Timer-Text").GetComponent<Text>().text = "00:00";
                        jinShu1.gameObject.SetActive(true);
                        jinShu2.gameObject.SetActive(false);
                        break;

                    case 1:
                        board.text = "第六步：点击触发按钮记录小车静止滑下撞击挡板的时间";
                        GameObject.Find("Timer-Text").GetComponent<Physics_SecondTimer>().maxTime = 4.1f;
                        jinShu1.gameObject.SetActive(false);
                        jinShu2.gameObject.SetActive(true);
                        break;

                    case 2:
                        board.text = "第七步：金属片放置斜面中点，读出小车将要通过的路程并记录";
                        GameObject.Find("Timer-Text").GetComponent<Physics_SecondTimer>().maxTime = 0;
                        GameObject.Find("Timer-Text").GetComponent<Text>().text = "00:00";
                        break;
                    case 3:
                        board.text = "第八步：再次点击触发按钮记录小车静止滑下撞击挡板的时间";
                        GameObject.Find("Timer-Text").GetComponent<Physics_SecondTimer>().maxTime = 2.5f;
                        break;
                    default:
                        break;
                }
                

            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Plays the first clip from one second in at normal speed.
    /// </summary>
    public void PlayAverageSpeed()
    {//点击触发按钮记录时间开始进行时间记录
        
        Animation anim = ceSu.GetComponent<Animation>();
        anim.clip = anim.GetClip(ceSu_AnimationClipNames[0]);
        anim.Play();
        anim[ceSu_AnimationClipNames[0]].time = 1;
        anim[ceSu_AnimationClipNames[0]].speed = 1;
    }

    public void NextAverageSpeed()
    {//转换下一个阶段
        Animation anim = ceSu.GetComponent<Animation>();
        // Example: from i = 2 this plays clip 3. From i = 3 it plays clip 4, so the animation
        // needs at least five clips; then it freezes clip 0 at its start, hides UpBut, shows
        // showModle[2] and sets i back to 0.
        i++;
        anim.Stop();
        anim.clip = anim.GetClip(ceSu_AnimationClipNames[i]);
        anim.Play();
        if (i==4)
        {
            GameObject.Find("UpBut").gameObject.SetActive(false);
            showModle[2].gameObject.SetActive(true);
            anim.clip = anim.GetClip(ceSu_AnimationClipNames[0]);
            anim[ceSu_AnimationClipNames[0]].time = 0;
            anim[ceSu_AnimationClipNames[0]].speed = 0;
            anim.Play();
            i = 0;
        }

    }

    public void LastAverageSpeed()
    {//返回上一个阶段
        Animation anim = ceSu.GetComponent<Animation>();
        // i never drops below 0. Reaching 0, as from i = 1, hides UpBut, shows showModle[2] and
        // freezes clip 0 at time 0 with speed 0.
        if (i > 0)
        {
            i--;
        }
        anim.Stop();
        anim.clip = anim.GetClip(ceSu_AnimationClipNames[i]);
        anim.Play();
        if (i==0)
        {
            GameObject.Find("UpBut").gameObject.SetActive(false);
            showModle[2].gameObject.SetActive(true);
            anim.clip = anim.GetClip(ceSu_AnimationClipNames[0]);
            anim[ceSu_AnimationClipNames[0]].time = 0;
            anim[ceSu_AnimationClipNames[0]].speed = 0;
            anim.Play();
            i = 0;
        }
    }
            
}

/*
 * Plain data holders for knowledge-point animations. AllAnimData describes one whole clip with its
 * text, audio id, camera id and speed. DecomposeAnimData describes one segment and defaults to
 * fade mode 1 and one loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class KnowledgeDataForSports : MonoBehaviour
{

}
public class AllAnimData
{
    public string allAnim;
    public string allTextStr;
    public int allAudioId;
    public int allCameraId;
    public float allAnimSpeed;
}

public class DecomposeAnimData
{
    //拆解的动画名称
    public string animName;
    //每段式样显示的文字内容
    public string textStr;
    //播放的语音id
    public int audioId;
    //该段拆解动画播放的速度
    public float animSpeed;
    //动画播放方式（淡入、无过度）
    public int isFade = 1;
    //镜头id集合
    public List<int> cameraIdList = new List<int>();
    //颜色块集合
    public List<int> labelList = new List<int>();
    //循环次数
    public int loopNum = 1;
}

/*
 * Data holders for knowledge content. CBase carries an id, a type and a resource path. CK3DBASE
 * adds default position, rotation and scale, and CKUIBase adds a UI anchor position and size; most
 * info classes here extend one of these. The resolvers in GeographyKnowledgeManager fill
 * CKPlayerProgressInfo, CUIEventListInfo, and CKListButtonInfo with its ListButtonInfo entries
 * from JSON, then hand them to the UI objects they create. CKImageAnimationInfo and CKImageInfo
 * fetch sprites by URL through NetworkMgr, and CKTextInfo builds rich-text strings from
 * CRichTextTarget runs, splitting them on '§' into a text part and a title part.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Root of the info hierarchy. The resolvers parse m_id from each item's "id" for progress bars,
/// event lists and button lists, and pass it with the created object to objectcallback; path holds
/// the item's resource URL where one is read.
/// </summary>
public class CBase
{
    public int m_id;
    public int Type;
    public string path = string.Empty;
   
}

public class CK3DBASE:CBase

{
    /// <summary>
    /// All three defaults start at Vector3.zero, the scale included.
    /// </summary>
    public Vector3 m_DefaultPosition = Vector3.zero;
    public Vector3 m_DefaultRotation = Vector3.zero;
    public Vector3 m_DefaultScale = Vector3.zero;
}

public class CKAudioInfo:CBase
{
    public bool m_isAuto = false;

    public Dictionary<int, string> m_AudioClips = new Dictionary<int, string>();
}

public class CKButtonInfo:CKUIBase
{
    public int m_nEventID = -1;
    public string m_strImageURL = string.Empty;
    public string m_HighlightedSpriteUrl = string.Empty;
    public string m_PressedSpriteUrl = string.Empty;
    public string m_strTips = string.Empty;
}
/// <summary>
/// 相机信息
/// </summary>
public class CKCameraInfo:CK3DBASE
{
    public Vector3 m_CenterPos = Vector3.one;
    public float m_CameraRectX = 0;
    public float m_CameraRectY = 0;
    public float m_CameraRectW = 0;
    public float m_CameraRectH = 0;
    public bool m_IsLockYAxis = false;
    public float m_customDistance = 0;
    public LitJson.JsonData otherConf;

    public string m_CamerPostURL = string.Empty;
    public string m_CamerPostName = string.Empty;
    public string m_CameraFov;
}

public class CKImageAnimationInfo:CKUIBase
{
    public int m_EnventId;
    public int m_Times = 1;
    public float m_TotalTime;
    /// <summary>
    /// Only SetSprite's success callbacks fill this list, and GetImages is the only way to read it.
    /// </summary>
    private List<Sprite> m_Images = new List<Sprite>();
    public List<string> m_UrlMaps = new List<string>();

    /// <summary>
    /// Clears the list, then requests every URL in m_UrlMaps. Sprites are appended in the order
    /// their success callbacks run, so the list order can differ from URL order. Failed requests
    /// add nothing, so the list can end up shorter than m_UrlMaps.
    /// </summary>
    public void SetSprite()
    {
        m_Images.Clear();
        for (int i = 0; i < m_UrlMaps.Count; i++)
        {
            Singleton<NetworkMgr>.GetInst().GetSprite(m_UrlMaps[i], (isSucceess, msg, sprite) =>
            {
                if (isSucceess)
                   m_Images.Add(sprite);

            });
        }
    }
    /// <summary>
    /// Returns null and logs when no sprite has arrived yet. Otherwise the index wraps around the
    /// loaded sprites, so callers can pass an ever-growing frame counter.
    /// </summary>
    public Sprite GetImages(int num)
    {
        if (m_Images.Count <= 0)
        {
            Debug.Log("m_Images is NULL!");
            return null;
        }

        if (num < m_Images.Count)
        {
            return m_Images[num];
        }
        else
        {
            // Example: with 3 loaded sprites, num 7 gives 7 % 3 = 1, the second sprite.
            return m_Images[num % m_Images.Count];
        }
    }
}


public class CKImageInfo:CKUIBase
{
    public string m_strDefaultImageURL = string.Empty;

    /// <summary>
    /// Maps a key to an image URL; GetSprite fetches from here when the key is not yet cached.
    /// </summary>
    public Dictionary<int, string> m_DicImagesMap = new Dictionary<int, string>();
    public Dictionary<int, CKUIBase> m_DicUIBaseMap = new Dictionary<int, CKUIBase>();
    /// <summary>
    /// Sprite cache. A key enters only after a successful fetch, and IsCanLoad reports whether a
    /// key is here.
    /// </summary>
    private Dictionary<int, Sprite> m_DicSpriteMap = new Dictionary<int, Sprite>();
    public int m_Camrea;
    public Vector3 m_UISpacePos = Vector3.zero;

    /// <summary>
    /// A cache hit calls back at once. Otherwise, if the key has a URL, the sprite is fetched and
    /// cached. If the key is in neither map, the callback is never called.
    /// </summary>
    public void GetSprite(int key,Action<Sprite> callback)
    {
        if (m_DicSpriteMap.ContainsKey(key))
        {
            callback(m_DicSpriteMap[key]);
            
        }
        else if (m_DicImagesMap.ContainsKey(key))
        {
            

           Singleton<NetworkMgr>.GetInst().GetSprite(m_DicImagesMap[key], (isSuccess, msg, sprite) =>
                    {
                        // The ContainsKey check covers two overlapping requests for the same key:
                        // without it, the second one to finish would make Add throw. The callback
                        // runs with whatever sprite the request returned, even when isSuccess is
                        // false.
                        if (isSuccess && !m_DicSpriteMap.ContainsKey(key))
                        {
                            m_DicSpriteMap.Add(key, sprite);
                        }
                        callback(sprite);
                    });
        }
    }

    /// <summary>
    /// True only once a sprite for the key is cached. A key with a URL whose fetch has not finished
    /// reports false.
    /// </summary>
    public bool IsCanLoad(int key)
    {
        return m_DicSpriteMap.ContainsKey(key);
    }
}
/// <summary>
/// ButtonList
/// </summary>
public class CKListButtonInfo : CKUIBase
{
    public List<ListButtonInfo> m_ListButtonInfos = new List<ListButtonInfo>();
    public string m_strName = string.Empty;
}

public class ListButtonInfo
{
    public int m_ID;
    public int m_nEventID = -1;
    public string m_strImageURL = string.Empty;
    public string m_strImageName = string.Empty;
    public string m_strIconName = string.Empty;
}
/// <summary>
/// 播放进度条
/// </summary>
public class CKPlayerProgressInfo : CKUIBase
{
    public string m_ResName = "";
    public List<CSliderEventInfo> m_SliderEventInfo = new List<CSliderEventInfo>();
    /// <summary>
    /// Fills m_SliderEventInfo with three sample segments ending at 1/3, 2/3 and 1.0 of the slider,
    /// each with its own start and end event ids. It appends, so calling it twice gives six
    /// entries.
    /// </summary>
    public void Test()
    {
        CSliderEventInfo aa = new CSliderEventInfo();
        aa.m_EndEventID = 1001;
        aa.m_fMaxValue = 0.33333f;
        aa.m_EventID = 101;
        CSliderEventInfo bb = new CSliderEventInfo();
        bb.m_EndEventID = 2001;
        bb.m_fMaxValue = 0.66666f;
        bb.m_EventID = 201;
        CSliderEventInfo cc = new CSliderEventInfo();
        cc.m_EndEventID = 3001;
        cc.m_fMaxValue = 1.0f;
        cc.m_EventID = 301;
        m_SliderEventInfo.Add(aa);
        m_SliderEventInfo.Add(bb);
        m_SliderEventInfo.Add(cc);
    }
}
/// <summary>
/// MODEL容器
/// </summary>
public class CKModelContainerInfo
{
    public int m_containerId;
    public Dictionary<int, CKModelInfo> m_modelDic=new Dictionary<int, CKModelInfo>();
}
public enum eModelDragMoveType
{
    kModelDragMoveTypeFollowEqual,
    kModelDragMoveTypeFollowFenLi,
    kModelDragMoveTypeFollowXZ,
    kModelDragMoveTypeFollowY,
    kModelDragMoveTypeMAX,
    // The axes CKModelDragContainer drags a model along on its plane.
    eXY,
    eX,
    eY
}
public class CKModelDragContainerSubInfo
{
    public CKModelInfo m_ModelInfo;
    public CKUIBase m_TargetInfo;
    public eModelDragMoveType m_MoveType;
}
public class CKModelDragContainerInfo
{
    public int m_containerId;
    public Dictionary<int, CKModelDragContainerSubInfo> m_infoDic=new Dictionary<int, CKModelDragContainerSubInfo>();
}
/// <summary>
/// MODELINFO
/// </summary>
public class CKModelInfo:CK3DBASE
{
    public string m_ModelUrl = string.Empty;
    public string m_ABName = string.Empty;
    public string m_strVersion = string.Empty;
    public Dictionary<int, string> m_ModelAnimationClips = new Dictionary<int, string>();
    public Dictionary<string, int> m_ModelClickEvents = new Dictionary<string, int>();
    public Dictionary<int, CK3DBASE> m_Dic3DBASEMap = new Dictionary<int, CK3DBASE>();
    
    public int m_EventId = -1;
    public string m_MeshName = string.Empty;
    public Dictionary<string, int> m_ModelAnimLoopNums = new Dictionary<string, int>();
}

public class CKTextInfo : CKUIBase
{
    /// <summary>
    /// Built lazily: on the first read it concatenates the GetStringText of every run in
    /// m_strDefault, then stores the result in m_strDefaultText and returns it on later reads.
    /// </summary>
    public string GetDefaultText
    {
        get
        {
            // An empty m_strDefault leaves the cached text empty, so the loop runs again on every
            // read.
            if (m_strDefaultText.Length <= 0)
            {
                m_strText = "";
                for (int i = 0, i_max = m_strDefault.Count; i < i_max; i++)
                {
                    m_strText += m_strDefault[i].GetStringText;
                }
                m_strDefaultText = m_strText;
                return m_strText;
            }
            return m_strDefaultText;
        }
    }
    
    public string m_strDefaultText = string.Empty;
    public List<CRichTextTarget> m_strDefault = new List<CRichTextTarget>();
    /// <summary>
    /// Scratch buffer shared by GetDefaultText, GetText and GetTitle. Each call overwrites it, so
    /// its value only means something right after one of them returns.
    /// </summary>
    private string m_strText = string.Empty;
    public Dictionary<int, CKUIBase> m_DicUIInfos = new Dictionary<int, CKUIBase>();
    public Dictionary<int, List<CRichTextTarget>> m_DicTipsMap = new Dictionary<int, List<CRichTextTarget>>();
    public CKUIBase GetUIBaseInfo(int key)
    {
        if (m_DicUIInfos.ContainsKey(key))
        {
            return m_DicUIInfos[key];
        }
        return null;
    }

    /// <summary>
    /// Returns segment number index of the text formed by all runs, where '§' separates segments.
    /// The last segment of one run and the first of the next belong to the same segment, and each
    /// run's piece is wrapped in that run's color and size. Example: runs "A§B" and "C§D" give
    /// segment 0 = A, and segment 1 = B followed by C, each formatted with its own run.
    /// </summary>
    private string GetPart(List<CRichTextTarget> list, int index)
    {
        string result = string.Empty;
        int count = 0;
        for (int i = 0, i_max = list.Count; i < i_max; i++)
        {
            string[] segs = list[i].m_strText.Split('§');
            int j = index - count;
            if (j >= 0 && j < segs.Length && segs[j].Length > 0)
            {
                result += string.Format("<color=#{2}><size={0}>{1}</size></color>",
                    list[i].m_nSize, segs[j], list[i].m_strColor);
            }
            // A run with n separators moves the segment counter by n, not n + 1, because its last
            // piece continues into the next run.
            count += segs.Length - 1;
        }
        return result;
    }

    /// <summary>
    /// Returns an empty string for an unknown key. Text without '§' comes back as the concatenated
    /// runs in their default format; text with '§' returns only the part before the first
    /// separator.
    /// </summary>
    public string GetText(int key)
    {
        if (!m_DicTipsMap.ContainsKey(key))
        {
            return string.Empty;
        }
        List<CRichTextTarget> list = new List<CRichTextTarget>();
        list = m_DicTipsMap[key];
        m_strText = string.Empty;
        for (int i = 0, i_max = list.Count; i < i_max; i++)
        {
            m_strText += list[i].GetDefaultText;
        }
        // The split only detects a separator. GetPart rebuilds the returned part from each run's
        // raw m_strText.
        string[] strings= m_strText.Split('§');
        if(strings.Length > 1)
        {
           

                m_strText = GetPart(list, 0);


        }

        return m_strText;
    }

    /// <summary>
    /// Mirrors GetText but returns the part after the first '§'. Text with no separator has no
    /// title and yields an empty string.
    /// </summary>
    public string GetTitle(int key)
    {
        if (!m_DicTipsMap.ContainsKey(key))
        {
            return string.Empty;
        }
       
        List<CRichTextTarget> list = new List<CRichTextTarget>();
        list = m_DicTipsMap[key];
        m_strText = string.Empty;
        for (int i = 0, i_max = list.Count; i < i_max; i++)
        {
            m_strText += list[i].GetDefaultText;
        }
       
        string[] strings = m_strText.Split('§');
        if (strings.Length > 1)
        {
            m_strText = GetPart(list, 1);
        }
        else
        {

            m_strText = string.Empty;

        }
        return m_strText;
    }
}
public class CRichTextTarget
{
    public int m_nSize = 40;
    public string m_strColor = "ffffff";
    public string m_strText = string.Empty;
    public bool m_isB = false;
    public bool m_isI = false;
    /// <summary>
    /// Wraps the text in bold, then italic, then color, then size, so size is the outermost tag.
    /// Example: "Hi", bold, color ff0000, size 40 gives
    /// &lt;size=40&gt;&lt;color=#ff0000&gt;&lt;b&gt;Hi&lt;/b&gt;&lt;/color&gt;&lt;/size&gt;.
    /// </summary>
    public string GetStringText
    {
        get
        {
            string temp = m_strText;
            if (m_isB)
            {
                temp = string.Format("<b>{0}</b>",temp);
            }
            if (m_isI)
            {
                temp = string.Format("<i>{0}</i>",temp);
            }
            temp = string.Format("<color=#{0}>{1}</color>", m_strColor, temp);
            temp = string.Format("<size={0}>{1}</size>", m_nSize, temp);
            return temp;
        }

    }
    /// <summary>
    /// Unlike GetStringText, this ignores m_isB and m_isI and puts color outside size. GetPart
    /// formats each segment in this same layout.
    /// </summary>
    public string GetDefaultText
    {
        get
        {
            string temp = m_strText;
            return string.Format("<color=#{2}><size={0}>{1}</size></color>",
                 m_nSize, m_strText, m_strColor);
        }

    }
}
public class CKUIBase:CBase
{
    public Vector2 m_UIPos = Vector2.zero;
    /// <summary>
    /// Defaults to (1,1). The progress and event-list resolvers overwrite it from "size";
    /// ResolverButtonList does not set it.
    /// </summary>
    public Vector2 m_UIsizeDelta = Vector2.one;
}
/// <summary>
/// 视频UL列表
/// </summary>
public class CKVideoInfo:CKUIBase
{
    public string m_strVideoABURL = string.Empty;
    public Dictionary<int, string> m_DicVideosMap = new Dictionary<int, string>();
    public Dictionary<int,CKUIBase> m_DicUIBasesMap = new Dictionary<int, CKUIBase>();
}
/// <summary>
/// UIEVENTLIST
/// </summary>
public class CUIEventListInfo : CKUIBase
{
    public string m_ResName = string.Empty;
    /// <summary>
    /// Filled by ResolverGeographyUIEventList: the key is an entry's enventid and the value is the
    /// list of ids from its events array. A repeated enventid keeps the first list.
    /// </summary>
    public Dictionary<int, List<int>> m_EventIDMap = new Dictionary<int, List<int>>();
}

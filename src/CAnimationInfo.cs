/*
 * Plain settings for an animation clip: its name, a looping flag and a play count.
 */
using UnityEngine;

public class CAnimationInfo
{
    public bool m_isLoop = false;
    public string m_AnimationClicpName = "";
    public int m_Times = 1;
}

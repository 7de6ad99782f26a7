/*
 * Plays a named Animator clip from a chosen frame and, unless it loops freely, freezes it once the
 * span has played, reporting 0–1 progress in schedule. ActionImplement finds the clip with
 * GetClip, sets the frame fields that CountTime then reads, and starts the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class Action_AnimtorPlay : IResponse
{
    public string LayerName = "Base Layer";
    public string animName;
    public bool cutClip;
    /// <summary>
    /// Frame counts recomputed on every run: total is the clip length in frames, begin and end are
    /// frames within it.
    /// </summary>
    public float total;
    public float begin;
    public float end;
    public bool roop;
    public float schedule;
    AnimationClip myClip;
    Coroutine countRoutine;
    protected override void ActionImplement(GameObject acceptor)
    {
        Debug.Log("Action_AnimtorPlay");
        Animator animator = acceptor.GetComponent<Animator>();
        animator.enabled = true;
        schedule = 0;
        if (countRoutine != null)
            StopCoroutine(countRoutine);
        if (!cutClip)
        {
            int layer = animator.GetLayerIndex(LayerName);
            myClip = GetClip(animator, animName);
            total = myClip.length * myClip.frameRate;
            end = total;
            // A 2 s clip at 30 fps gives total 60, so begin 15 starts at normalized time 0.25.
            animator.Play(animName, layer, begin / total);
            animator.speed = 1;
            // A looping run starts no coroutine, so it keeps playing and schedule stays 0.
            if (!roop)
            {
                countRoutine = StartCoroutine(CountTime(animator));
            }
        }
        else
        {
            int layer2 = animator.GetLayerIndex(LayerName);
            myClip = GetClip(animator, animName);
            // Cut mode always starts at frame 0 and always runs the timed stop, whatever roop
            // says.
            begin = 0;
            total = myClip.length * myClip.frameRate;
            end = total;
            animator.Play(animName, layer2, begin / total);
            animator.speed = 1;
            countRoutine = StartCoroutine(CountTime(animator));
        }
    }
    IEnumerator CountTime(Animator animator)
    {
        // With begin 15, end 60 and 30 fps this is (60 - 15) / 30 = 1.5 seconds.
        float second = (end - begin) / myClip.frameRate;
        float countTime = 0;
        float ntime = 0;
        do
        {
            yield return null;
            countTime += Time.deltaTime;
            ntime = animator.GetCurrentAnimatorStateInfo(animator.GetLayerIndex(LayerName)).normalizedTime;
            schedule = (float)countTime / (float)second;
        }
        while (ntime < end / total || countTime < second);
        Debug.Log("stop");
        schedule = 1;
        // Zero speed holds the pose where playback stopped.
        animator.speed = 0;
    }

    /// <summary>
    /// Searches for an exact name and the first match wins. Returns 0 when the animator, name,
    /// controller or clip list is missing, or when nothing matches. Otherwise it returns length ×
    /// frameRate, e.g. 2 s × 30 fps = 60 frames.
    /// </summary>
    public static float GetClipLengthFrame(Animator animator, string clip)
    {
        if (null == animator || string.IsNullOrEmpty(clip) || null == animator.runtimeAnimatorController)
            return 0;

        RuntimeAnimatorController ac = animator.runtimeAnimatorController;
        AnimationClip[] tAnimationClips = ac.animationClips;
        if (null == tAnimationClips || tAnimationClips.Length <= 0)
            return 0;

        AnimationClip tAnimationClip;
        for (int tCounter = 0, tLen = tAnimationClips.Length; tCounter < tLen; tCounter++)
        {
            tAnimationClip = tAnimationClips[tCounter];
            if (null != tAnimationClip && tAnimationClip.name == clip)
                return tAnimationClip.length * tAnimationClip.frameRate;
        }

        return 0f;
    }

    public static float GetClipLengthInSecond(Animator animator, string clip)
    {
        if (null == animator || string.IsNullOrEmpty(clip) || null == animator.runtimeAnimatorController)
            return 0;

        RuntimeAnimatorController ac = animator.runtimeAnimatorController;
        AnimationClip[] tAnimationClips = ac.animationClips;
        if (null == tAnimationClips || tAnimationClips.Length <= 0)
            return 0;

        AnimationClip tAnimationClip;
        for (int tCounter = 0, tLen = tAnimationClips.Length; tCounter < tLen; tCounter++)
        {
            tAnimationClip = tAnimationClips[tCounter];
            if (null != tAnimationClip && tAnimationClip.name == clip)
                return tAnimationClip.length;
        }

        return 0f;
    }

    /// <summary>
    /// Same search as the length helpers, returning the clip itself or null.
    /// </summary>
    public static AnimationClip GetClip(Animator animator, string clip)
    {
        if (null == animator || string.IsNullOrEmpty(clip) || null == animator.runtimeAnimatorController)
            return null;

        RuntimeAnimatorController ac = animator.runtimeAnimatorController;
        AnimationClip[] tAnimationClips = ac.animationClips;
        if (null == tAnimationClips || tAnimationClips.Length <= 0)
            return null;

        AnimationClip tAnimationClip;
        for (int tCounter = 0, tLen = tAnimationClips.Length; tCounter < tLen; tCounter++)
        {
            tAnimationClip = tAnimationClips[tCounter];
            if (null != tAnimationClip && tAnimationClip.name == clip)
                return tAnimationClip;
        }
        return null;
    }
}

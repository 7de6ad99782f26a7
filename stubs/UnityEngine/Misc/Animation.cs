// Stand-in for UnityEngine's Animation, AnimationState, AnimationClip, Animator and RuntimeAnimatorController (engine not available here): state and time in game time, no pose.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public AnimationClip() { }

        /// <summary>Seconds. Settable here (Unity derives it from the clip's curves).</summary>
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
    }

    /// <summary>
    /// One clip of an Animation. While enabled, time runs on with game time times speed; playback stops
    /// (enabled turns false) once time passes the clip's length, and time is then held at the length.
    /// </summary>
    [Serializable]
    public sealed class AnimationState
    {
        internal AnimationClip m_Clip;
        string m_Name;
        bool m_Enabled;
        float m_Time;
        float m_Since;
        float m_Speed = 1f;

        internal AnimationState(AnimationClip clip, string name)
        {
            m_Clip = clip;
            m_Name = name;
        }

        public string name { get { return m_Name; } set { m_Name = value; } }
        public AnimationClip clip { get { return m_Clip; } }
        public float length { get { return m_Clip ? m_Clip.length : 0f; } }

        internal void Refresh()
        {
            if (!m_Enabled) return;
            m_Time += (Time.time - m_Since) * m_Speed;
            m_Since = Time.time;
            if (m_Speed > 0f && m_Time >= length)
            {
                m_Time = length;
                m_Enabled = false;
            }
            else if (m_Speed < 0f && m_Time <= 0f)
            {
                m_Time = 0f;
                m_Enabled = false;
            }
        }

        internal bool IsRunning
        {
            get
            {
                Refresh();
                return m_Enabled;
            }
        }

        public bool enabled
        {
            get
            {
                Refresh();
                return m_Enabled;
            }
            set
            {
                Refresh();
                m_Enabled = value;
                m_Since = Time.time;
            }
        }

        public float time
        {
            get
            {
                Refresh();
                return m_Time;
            }
            set
            {
                Refresh();
                m_Time = value;
            }
        }

        /// <summary>time / length (1 for a clip of no length).</summary>
        public float normalizedTime
        {
            get { return length > 0f ? time / length : 1f; }
            set { time = value * length; }
        }

        public float speed
        {
            get { return m_Speed; }
            set
            {
                Refresh();
                m_Speed = value;
            }
        }

        internal void Start()
        {
            Refresh();
            if (!m_Enabled && (m_Speed >= 0f ? m_Time >= length : m_Time <= 0f)) m_Time = m_Speed >= 0f ? 0f : length;
            m_Enabled = true;
            m_Since = Time.time;
        }

        internal void Stop()
        {
            m_Enabled = false;
            m_Time = 0f;
        }
    }

    /// <summary>The legacy animation component: named states over clips; playing one stops the others.</summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> m_States = new List<AnimationState>();

        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;

        public AnimationState this[string name]
        {
            get { return m_States.Find(s => s.name == name); }
        }

        public bool isPlaying
        {
            get { return m_States.Exists(s => s.IsRunning); }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.IsRunning;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = this[newName];
            if (s != null) s.m_Clip = clip;
            else m_States.Add(new AnimationState(clip, newName));
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s == null ? null : s.clip;
        }

        public bool Play()
        {
            if (!clip) return false;
            if (this[clip.name] == null) AddClip(clip, clip.name);
            return Play(clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                Debug.LogWarning("The AnimationState '" + animation + "' could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState other in m_States)
            {
                if (other != s) other.Stop();
            }
            s.Start();
            return true;
        }

        /// <summary>
        /// CrossFade switches at once here and stops every other state, while Unity fades the named
        /// state in and the others out over 0.3 seconds by default.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }

        public void Stop()
        {
            foreach (AnimationState s in m_States) s.Stop();
        }

        /// <summary>Applies the current pose: nothing to apply here.</summary>
        public void Sample() { }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States).GetEnumerator(); }
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>
        /// This list is always empty in this stub, so Animator's state length always falls back to
        /// 1 s; in Unity it holds every clip the controller uses.
        /// </summary>
        AnimationClip[] m_Clips = new AnimationClip[0];

        public AnimationClip[] animationClips { get { return m_Clips; } }
    }

    public struct AnimatorStateInfo
    {
        internal float m_NormalizedTime;

        public float normalizedTime { get { return m_NormalizedTime; } }
    }

    /// <summary>
    /// Keeps the state last played: its normalized time runs with game time times speed over the length
    /// of the controller's clip of that name (1 s when there is none).
    /// </summary>
    public class Animator : Behaviour
    {
        string m_State;
        float m_Normalized;
        float m_Since;
        float m_Speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed
        {
            get { return m_Speed; }
            set
            {
                Refresh();
                m_Speed = value;
            }
        }

        float StateLength
        {
            get
            {
                if (runtimeAnimatorController && m_State != null)
                {
                    foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                    {
                        if (c && c.name == m_State && c.length > 0f) return c.length;
                    }
                }
                return 1f;
            }
        }

        void Refresh()
        {
            if (m_State != null) m_Normalized += (Time.time - m_Since) * m_Speed / StateLength;
            m_Since = Time.time;
        }

        /// <summary>0 for "Base Layer", else -1 (no other layers are known).</summary>
        public int GetLayerIndex(string layerName)
        {
            return layerName == "Base Layer" ? 0 : -1;
        }

        /// <summary>
        /// The layer argument is ignored and one state is kept for the whole Animator, whereas
        /// Unity plays the state on the given layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            m_Normalized = float.IsInfinity(normalizedTime) ? 0f : normalizedTime;
            m_Since = Time.time;
        }

        /// <summary>
        /// layerIndex is ignored here, so every layer reports the one state last played; Unity
        /// answers for the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Refresh();
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.m_NormalizedTime = m_Normalized;
            return info;
        }
    }
}

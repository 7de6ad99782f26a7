// Stand-in for UnityEngine.Video (VideoPlayer, VideoClip), UnityEngine.Playables (PlayableDirector, PlayState) and ParticleSystem (engine not available here): state and time, no picture.
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        VideoClip() { }

        /// <summary>Seconds, frames and frames per second; settable here (Unity reads them from the file).</summary>
        public double length { get; set; }
        public ulong frameCount { get; set; }
        public double frameRate { get; set; } = 30.0;
    }

    /// <summary>
    /// Prepare finishes on the next frame (prepareCompleted). While playing, time runs with game time;
    /// at the clip's length playback stops (checked each frame) and loopPointReached is raised.
    /// </summary>
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        VideoClip m_Clip;
        bool m_Preparing;
        bool m_Prepared;
        bool m_PlayWhenPrepared;
        bool m_Playing;
        bool m_Watching;
        double m_Time;
        float m_Since;
        RenderTexture m_Texture;

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;

        public VideoClip clip
        {
            get { return m_Clip; }
            set
            {
                if ((object)m_Clip == value) return;
                Stop();
                m_Clip = value;
            }
        }

        double Length { get { return m_Clip ? m_Clip.length : 0.0; } }
        double FrameRate { get { return m_Clip && m_Clip.frameRate > 0.0 ? m_Clip.frameRate : 30.0; } }

        void Refresh()
        {
            if (m_Playing) m_Time += Time.time - m_Since;
            m_Since = Time.time;
            if (m_Time > Length) m_Time = Length;
        }

        public bool isPrepared { get { return m_Prepared; } }
        public bool isPlaying { get { return m_Playing; } }

        /// <summary>Seconds into the clip.</summary>
        public double time
        {
            get
            {
                Refresh();
                return m_Time;
            }
            set
            {
                Refresh();
                m_Time = value < 0.0 ? 0.0 : (value > Length ? Length : value);
            }
        }

        public long frame
        {
            get { return (long)(time * FrameRate); }
            set { time = value / FrameRate; }
        }

        public ulong frameCount { get { return m_Clip ? m_Clip.frameCount : 0UL; } }

        /// <summary>The picture (a blank render texture) once prepared; null before.</summary>
        public Texture texture { get { return m_Texture; } }

        public void Prepare()
        {
            if (m_Prepared || m_Preparing || !m_Clip) return;
            m_Preparing = true;
            EngineLoop.Post(() =>
            {
                if (!m_Preparing) return;
                m_Preparing = false;
                m_Prepared = true;
                if ((object)m_Texture == null) m_Texture = new RenderTexture(1280, 720, 0, RenderTextureFormat.ARGB32);
                EventHandler h = prepareCompleted;
                if (h != null) h(this);
                if (m_PlayWhenPrepared)
                {
                    m_PlayWhenPrepared = false;
                    Play();
                }
            });
        }

        /// <summary>Plays at once when prepared; otherwise prepares first and plays when that is done.</summary>
        public void Play()
        {
            if (!m_Prepared)
            {
                m_PlayWhenPrepared = true;
                Prepare();
                return;
            }
            Refresh();
            if (m_Time >= Length) m_Time = 0.0;
            m_Playing = true;
            m_Since = Time.time;
            Watch();
        }

        public void Pause()
        {
            Refresh();
            m_Playing = false;
            m_PlayWhenPrepared = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_PlayWhenPrepared = false;
            m_Preparing = false;
            m_Prepared = false;
            m_Time = 0.0;
        }

        /// <summary>Checks each frame while playing whether the end was reached.</summary>
        void Watch()
        {
            if (m_Watching) return;
            m_Watching = true;
            EngineLoop.Post(Check);
        }

        void Check()
        {
            m_Watching = false;
            if (!m_Playing || m_Destroyed) return;
            Refresh();
            if (m_Time >= Length)
            {
                // Playback always stops at the end here, since this stub has no isLooping; in
                // Unity, a player with isLooping set raises loopPointReached and goes on from the
                // start.
                m_Playing = false;
                EventHandler h = loopPointReached;
                if (h != null) h(this);
                return;
            }
            Watch();
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused = 0,
        Playing = 1
    }

    /// <summary>Keeps a time that runs with game time while playing; Stop rewinds to 0.</summary>
    public class PlayableDirector : Behaviour
    {
        double m_Time;
        float m_Since;

        public PlayState state { get; private set; }

        public double time
        {
            get
            {
                if (state == PlayState.Playing)
                {
                    m_Time += Time.time - m_Since;
                    m_Since = Time.time;
                }
                return m_Time;
            }
            set
            {
                m_Time = value;
                m_Since = Time.time;
            }
        }

        public void Play()
        {
            if (state == PlayState.Playing) return;
            state = PlayState.Playing;
            m_Since = Time.time;
        }

        public void Stop()
        {
            state = PlayState.Paused;
            m_Time = 0.0;
        }
    }
}

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        float m_SimulationSpeed = 1f;
        bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }

        /// <summary>
        /// Play and Stop only set the flag that isPlaying reads; no particles are emitted or
        /// simulated, whereas Unity's ParticleSystem emits and simulates them.
        /// </summary>
        public void Play() { m_Playing = true; }

        public void Stop() { m_Playing = false; }

        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

            public float simulationSpeed
            {
                get { return m_System.m_SimulationSpeed; }
                set { m_System.m_SimulationSpeed = value; }
            }
        }
    }
}

// Stand-in for UnityEngine's AudioSource, AudioClip and AudioType (engine not available here): playback state and time, no sound.
using System;

namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN = 0,
        MPEG = 13,
        OGGVORBIS = 14,
        WAV = 20
    }

    public sealed class AudioClip : Object
    {
        int m_Samples;
        int m_Channels = 1;
        int m_Frequency = 44100;

        AudioClip() { }

        /// <summary>Seconds: samples / frequency.</summary>
        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.m_Samples = Math.Max(0, lengthSamples);
            c.m_Channels = channels;
            c.m_Frequency = frequency;
            return c;
        }

        /// <summary>A clip whose length comes from the WAV or Ogg Vorbis headers in data; 0 s when they can't be read.</summary>
        internal static AudioClip FromData(string name, byte[] data, AudioType type)
        {
            int samples = 0, channels = 1, frequency = 44100;
            if (data != null && data.Length >= 44 && data[0] == 'R' && data[1] == 'I' && data[2] == 'F' && data[3] == 'F')
            {
                // RIFF/WAVE: the "fmt " chunk gives channels, rate and bits; "data" gives the byte count.
                int bits = 16;
                int i = 12;
                while (i + 8 <= data.Length)
                {
                    int size = BitConverter.ToInt32(data, i + 4);
                    if (data[i] == 'f' && data[i + 1] == 'm' && data[i + 2] == 't' && i + 24 <= data.Length)
                    {
                        channels = BitConverter.ToInt16(data, i + 10);
                        frequency = BitConverter.ToInt32(data, i + 12);
                        bits = BitConverter.ToInt16(data, i + 22);
                    }
                    else if (data[i] == 'd' && data[i + 1] == 'a' && data[i + 2] == 't' && data[i + 3] == 'a')
                    {
                        int bytesPerFrame = Math.Max(1, channels * bits / 8);
                        samples = Math.Min(size, data.Length - i - 8) / bytesPerFrame;
                        break;
                    }
                    if (size < 0) break;
                    i += 8 + size + (size & 1);
                }
            }
            else if (data != null && data.Length >= 58 && data[0] == 'O' && data[1] == 'g' && data[2] == 'g' && data[3] == 'S')
            {
                // Ogg Vorbis: the identification header (first page) gives channels and rate; the last page's
                // granule position is the total sample count.
                int header = 27 + data[26];
                if (header + 16 <= data.Length && data[header] == 1 && data[header + 1] == 'v')
                {
                    channels = data[header + 11];
                    frequency = BitConverter.ToInt32(data, header + 12);
                }
                for (int p = data.Length - 27; p >= 0; p--)
                {
                    if (data[p] == 'O' && data[p + 1] == 'g' && data[p + 2] == 'g' && data[p + 3] == 'S')
                    {
                        long granule = BitConverter.ToInt64(data, p + 6);
                        if (granule > 0 && granule <= int.MaxValue) samples = (int)granule;
                        break;
                    }
                }
            }
            return Create(name, samples, channels, frequency, false);
        }
    }

    /// <summary>Plays in game time: isPlaying turns false once the clip's length has passed.</summary>
    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool m_Playing;
        float m_Position;
        float m_Since;

        public float volume { get; set; } = 1f;
        public bool mute { get; set; }

        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if ((object)m_Clip == value) return;
                Stop();
                m_Clip = value;
            }
        }

        float ClipLength { get { return m_Clip ? m_Clip.length : 0f; } }

        /// <summary>Ends playback whose clip has run out.</summary>
        void Refresh()
        {
            if (!m_Playing) return;
            m_Position += Time.time - m_Since;
            m_Since = Time.time;
            if (m_Position >= ClipLength || !isActiveAndEnabled)
            {
                m_Playing = false;
                m_Position = 0f;
            }
        }

        public bool isPlaying
        {
            get
            {
                Refresh();
                return m_Playing;
            }
        }

        /// <summary>Seconds into the clip.</summary>
        public float time
        {
            get
            {
                Refresh();
                return m_Position;
            }
            set
            {
                Refresh();
                m_Position = Mathf.Clamp(value, 0f, ClipLength);
            }
        }

        /// <summary>Starts the clip (from the paused position if paused, else from the start); nothing without a clip.</summary>
        public void Play()
        {
            Refresh();
            if (!m_Clip || !isActiveAndEnabled) return;
            if (m_Playing) m_Position = 0f;
            m_Playing = true;
            m_Since = Time.time;
        }

        public void Pause()
        {
            Refresh();
            m_Playing = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Position = 0f;
        }
    }
}

// Stand-in for the Unity engine: AudioClip and AudioSource, the sound device's plain stand-in. Nothing is
// heard, but a source plays its clip for the clip's length as the frame loop's time passes.
using System;
using System.Text;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>Seconds, from the .wav file's header.</summary>
        public float length { get; private set; }

        /// <summary>The clip of a PCM .wav file: its length is the data chunk's size over the format's bytes a second.</summary>
        internal static AudioClip FromWav(byte[] data)
        {
            if (data.Length < 12 || Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || Encoding.ASCII.GetString(data, 8, 4) != "WAVE") return null;
            int bytesPerSecond = 0;
            for (int at = 12; at + 8 <= data.Length; )
            {
                string chunk = Encoding.ASCII.GetString(data, at, 4);
                int size = BitConverter.ToInt32(data, at + 4);
                if (chunk == "fmt ") bytesPerSecond = BitConverter.ToInt32(data, at + 16);
                else if (chunk == "data" && bytesPerSecond > 0) return new AudioClip { length = (float)size / bytesPerSecond };
                at += 8 + size + (size & 1);
            }
            return null;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        float m_volume = 1f;
        float m_startTime;
        bool m_playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public float volume
        {
            get { return m_volume; }
            set { m_volume = value; }
        }

        /// <summary>Plays the clip from its start.</summary>
        public void Play()
        {
            m_playing = clip != null;
            m_startTime = Time.time;
        }

        public void Stop()
        {
            m_playing = false;
        }

        /// <summary>A clip that does not loop stops playing once its length has run.</summary>
        public bool isPlaying
        {
            get { return m_playing && (loop || Time.time - m_startTime < clip.length); }
        }
    }
}

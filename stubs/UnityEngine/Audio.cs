// Stand-in for UnityEngine.AudioSource: it holds the clip, volume, loop, mute and play state; no sound is played.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        bool m_playing;
        bool m_paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }

        public bool isPlaying { get { return m_playing && !m_paused; } }

        public void Play()
        {
            m_playing = clip != null;
            m_paused = false;
        }

        public void Pause() { m_paused = m_playing; }

        public void UnPause() { m_paused = false; }

        public void Stop()
        {
            m_playing = false;
            m_paused = false;
        }
    }
}

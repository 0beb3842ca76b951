// Stand-in for the Unity engine's AudioSource. Nothing is heard: a source plays its clip for the clip's
// length in unscaled time (audio does not stop with Time.timeScale), forever when looping.
namespace UnityEngine
{
    public class AudioSource : Behaviour, IEngineTick
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_Volume = 1f;

        private bool m_Playing;
        private float m_PlayedTime;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        /// <summary>True from Play until Stop, or until the clip's length has run (never, when looping).</summary>
        public bool isPlaying { get { return m_Playing && m_Clip != null; } }

        /// <summary>Plays the clip from its start.</summary>
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            m_Playing = m_Clip != null;
            m_PlayedTime = 0f;
        }

        public void Stop() { m_Playing = false; }

        private void OnDisable() { m_Playing = false; }

        void IEngineTick.EngineTick()
        {
            if (!m_Playing || m_Loop) return;
            m_PlayedTime += Time.unscaledDeltaTime;
            if (m_Clip == null || m_PlayedTime >= m_Clip.length) m_Playing = false;
        }
    }
}

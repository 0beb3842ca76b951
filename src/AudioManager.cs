using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds on three channels: FX (runner effects), UI (pages and picks) and
/// Music. Each channel adds AudioSources to this object as it needs them.
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// A group of AudioSources; a source is reused once its clip has finished.
    /// </summary>
    public class Channel
    {
        private GameObject m_Owner;
        private List<AudioSource> m_Sources = new List<AudioSource>();

        public Channel(GameObject owner)
        {
            m_Owner = owner;
        }

        /// <summary>
        /// Plays the clip once, alongside whatever the channel already plays. A null clip (a sound
        /// not set up) plays nothing.
        /// </summary>
        public void Play(AudioClip clip)
        {
            if (clip == null)
            {
                return;
            }

            PlayOn(GetFreeSource(), clip, false);
        }

        /// <summary>
        /// Makes the clip the only sound of the channel: the others stop, and a clip already
        /// playing goes on without restarting.
        /// </summary>
        public void PlayUnique(AudioClip clip, bool loop = false)
        {
            if (clip == null)
            {
                return;
            }

            AudioSource playing = null;
            foreach (var source in m_Sources)
            {
                if (playing == null && source.isPlaying && source.clip == clip)
                {
                    playing = source;
                }
                else
                {
                    source.Stop();
                }
            }

            if (playing != null)
            {
                playing.loop = loop;
            }
            else
            {
                PlayOn(GetFreeSource(), clip, loop);
            }
        }

        public void Stop(AudioClip clip)
        {
            if (clip == null)
            {
                return;
            }

            foreach (var source in m_Sources)
            {
                if (source.clip == clip)
                {
                    source.Stop();
                }
            }
        }

        private AudioSource GetFreeSource()
        {
            foreach (var source in m_Sources)
            {
                if (!source.isPlaying)
                {
                    return source;
                }
            }

            AudioSource newSource = m_Owner.AddComponent<AudioSource>();
            m_Sources.Add(newSource);
            return newSource;
        }

        private void PlayOn(AudioSource source, AudioClip clip, bool loop)
        {
            source.clip = clip;
            source.loop = loop;
            source.Play();
        }
    }

    private static AudioManager m_Instance = null;

    private Channel m_FX;
    private Channel m_UI;
    private Channel m_Music;

    public static AudioManager Instance { get { return m_Instance; } }

    public Channel FX { get { return m_FX; } }
    public Channel UI { get { return m_UI; } }
    public Channel Music { get { return m_Music; } }

    private void Awake()
    {
        m_Instance = this;

        m_FX = new Channel(gameObject);
        m_UI = new Channel(gameObject);
        m_Music = new Channel(gameObject);
    }

    /// <summary>
    /// Stops the clip on every channel.
    /// </summary>
    public void Stop(AudioClip clip)
    {
        m_FX.Stop(clip);
        m_UI.Stop(clip);
        m_Music.Stop(clip);
    }
}

// Stands in for the AnimatedUITexture plug-in component: plays sprite frames on the UI Image of its
// object.
using UnityEngine;
using UnityEngine.UI;

public class AnimatedUITexture : MonoBehaviour
{
    public enum PlaybackType { Once }

    public Sprite[] Frames;
    public float FramesPerSecond = 30f;

    private bool m_Playing;
    private int m_First;
    private int m_Last;
    private float m_Time;

    /// <summary>Plays Frames[startFrame] up to the frame endTrim before the last; (0, 0) plays all.</summary>
    public void Play(PlaybackType type, int startFrame, int endTrim)
    {
        m_First = startFrame;
        m_Last = (Frames == null ? 0 : Frames.Length) - 1 - endTrim;
        m_Time = 0f;
        m_Playing = m_First <= m_Last;
        Show();
    }

    private void Update()
    {
        if (m_Playing)
        {
            m_Time += Time.deltaTime;
            Show();
        }
    }

    private void Show()
    {
        if (!m_Playing)
        {
            return;
        }
        int frame = m_First + (int)(m_Time * FramesPerSecond);
        if (frame >= m_Last)
        {
            frame = m_Last;
            m_Playing = false;
        }
        GetComponent<Image>().sprite = Frames[frame];
    }
}

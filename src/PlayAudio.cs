/*
 * Plays every clip in AudioClips on the UI audio channel after Delay seconds, counted frame by
 * frame with delta time, either on enable or when Play is called. Each Play call starts its own
 * delayed run.
 */
using UnityEngine;
using System.Collections;

public class PlayAudio : MonoBehaviour
{
    public bool PlayOnEnable;
    public float Delay = 0f;
	public AudioClip[] AudioClips = new AudioClip[]{};

    private void OnEnable()
    {
        if (PlayOnEnable)
            Play();
    }

    public void Play()
    {
        StartCoroutine("Co_Play");
    }

    IEnumerator Co_Play()
    {
        float duration = 0f;
        while (duration < Delay)
        {
            duration += Time.deltaTime;
            yield return null;
        }

        foreach (AudioClip a in AudioClips)
        {
            AudioManager.Instance.UI.Play(a);
        }
    }
}

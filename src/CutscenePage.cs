/*
 * Plays a movie texture after the page's transition in ends, and pops the page when the movie
 * stops playing or Space or Escape is pressed. Without a movie, the page pops at once. If the
 * movie is not ready yet, a coroutine waits for it and then starts it. Sound comes from
 * AuxAudioClip when one is set, otherwise from the movie's own clip, and StopMovie makes the same
 * choice when it stops the sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CutscenePage: TransitionPage
{
    public MovieTexture Cutscene;
    public AudioClip AuxAudioClip;

    private RawImage m_MovieImage;

    protected override void Awake()
    {
        base.Awake();
        m_MovieImage = transform.FindChild("MovieImage").GetComponent<RawImage>();
    }

    public override void Show()
    {
        base.Show();

        // The image stays hidden until playback actually begins in StartMovie.
        m_MovieImage.enabled = false;
    }

    public override void Hide()
    {
        base.Hide();
        // Stops the wait loops so a hidden page neither pops again nor stops audio.
        StopCoroutine("Co_WaitForReady");
        StopCoroutine("Co_WaitForMovie");
    }

    protected override void OnTransitionInEnd()
    {
        base.OnTransitionInEnd();

        if (Cutscene != null)
        {
            StartMovie();
        }
        else
        {
            TransitionToPop();
        }
    }

    private IEnumerator Co_WaitForMovie()
    {
        while (true)
        {
            // A movie that has finished counts the same as a skip: it is stopped and the page
            // pops.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape) || (Cutscene != null && Cutscene.isPlaying == false))
            {
                StopMovie();
                TransitionToPop();
                break;
            }
            yield return null;
        }            
    }

    private void StartMovie()
    {
        m_MovieImage.texture = Cutscene;
        // A movie that is not ready yet starts once it is (Co_WaitForReady).
        if (Cutscene != null && Cutscene.isReadyToPlay)
        {
            Cutscene.Play();
            m_MovieImage.enabled = true;
            if (AuxAudioClip != null)
            {
                AudioManager.Instance.Music.PlayUnique(AuxAudioClip);
            }
            else
            {
                AudioManager.Instance.Music.PlayUnique(Cutscene.audioClip);
            }

            // Both wait coroutines are started by name, because Hide stops them with the string
            // overload of StopCoroutine.
            StartCoroutine("Co_WaitForMovie");
        }
        else
        {
            StartCoroutine("Co_WaitForReady");
        }
    }

    private IEnumerator Co_WaitForReady()
    {
        // Space or Escape skips the movie while it is still getting ready.
        while (!Cutscene.isReadyToPlay)
        {
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape))
            {
                // Skipping while the movie is still loading pops without calling StopMovie, since
                // nothing is playing yet.
                TransitionToPop();
                yield break;
            }
            yield return null;
        }
        StartMovie();
    }

    private void StopMovie()
    {
        if (Cutscene != null)
        {
            Cutscene.Stop();
            m_MovieImage.enabled = false;
            if (AuxAudioClip != null)
            {
                AudioManager.Instance.Stop(AuxAudioClip);
            }
            else
            {
                AudioManager.Instance.Stop(Cutscene.audioClip);
            }
        }
    }
}

/*
 * Instructions page that pauses the game while it is shown and waits for the tracker to detect a
 * face. After the page finishes transitioning in, it waits 1 unscaled second, polls FaceDetected
 * every frame, then shows the confirmation image and plays the optional sound. It waits 2 more
 * unscaled seconds and pops itself, and Hide lifts the pause.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FaceWarningPage : InstructionsPage
{
    public AudioClip ConfirmationSound;

    private Image m_Confirmation;

    protected override void Awake()
    {
        base.Awake();

        m_Confirmation = transform.FindChild("gesture image/Confirmation").GetComponent<Image>();
    }

    public override void Show()
    {
        base.Show();

        // The confirmation image stays hidden until a face is found.
        m_Confirmation.gameObject.SetActive(false);
        Core.Instance.Paused = true;
    }

    public override void Hide() {
        base.Hide();

        Core.Instance.Paused = false;
    }

	protected override void OnTransitionInEnd()
	{
		base.OnTransitionInEnd();

		// Restarting by name keeps a repeated transition from running two waits at once.
		StopCoroutine("Co_WaitForFace");
		StartCoroutine("Co_WaitForFace");
	}

	private IEnumerator Co_WaitForFace()
	{
		// Unscaled waits are used here because pausing stops scaled time.
		yield return StartCoroutine(WaitForUnscaledSecondsEnumerator(1f));
        // yield return null resumes every frame whatever the time scale, so this poll keeps
        // running while the game is paused.
        while (!Core.Instance.RealSense.FaceDetected)
        {
            yield return null;
        }

        m_Confirmation.gameObject.SetActive(true);
        if (ConfirmationSound != null)
        {
            AudioManager.Instance.UI.Play(ConfirmationSound);
        }

        yield return StartCoroutine(WaitForUnscaledSecondsEnumerator(2f));

        TransitionToPop();
    }
}

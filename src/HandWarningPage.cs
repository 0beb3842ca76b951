/*
 * Shows a page that pauses the game while visible and waits for the RealSense input to detect a
 * hand, then shows a confirmation, plays an optional sound and pops itself. Its delays use
 * WaitForUnscaledSecondsEnumerator instead of WaitForSeconds. Unlike the hand-recognition page, it
 * has no debug key to skip the wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HandWarningPage : InstructionsPage
{
    /// <summary>
    /// Play when confirmation image shows.
    /// </summary>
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
        m_Confirmation.gameObject.SetActive(false);
        // Paused is set on Show and cleared on Hide, so the game stays paused from showing to
        // hiding.
        Core.Instance.Paused = true;
    }

    public override void Hide()
    {
        base.Hide();
        Core.Instance.Paused = false;
    }

    protected override void OnTransitionInEnd()
    {
        base.OnTransitionInEnd();

        StopCoroutine("Co_WaitForHand");
        StartCoroutine("Co_WaitForHand");
    }

    private IEnumerator Co_WaitForHand()
    {
        yield return StartCoroutine(WaitForUnscaledSecondsEnumerator(1.0f));

        while (!Core.Instance.RealSense.HandDetected)
        {
            yield return null;
        }

        m_Confirmation.gameObject.SetActive(true);

        if (ConfirmationSound != null)
        {
            AudioManager.Instance.UI.Play(ConfirmationSound);
        }

        yield return StartCoroutine(WaitForUnscaledSecondsEnumerator(2.0f));

        TransitionToPop();
    }
}

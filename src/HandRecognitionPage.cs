/*
 * Shows an instruction page that waits for the RealSense input to detect a hand, then shows a
 * confirmation image, plays an optional sound and pops itself. Show hides the confirmation each
 * time the page appears. The wait starts when the transition-in ends and lets one second pass
 * before it begins checking.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HandRecognitionPage : InstructionsPage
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
    }

    protected override void OnTransitionInEnd()
    {
        base.OnTransitionInEnd();

        // Restarts the wait on each transition-in so only one wait runs.
        StopCoroutine("Co_WaitForHand");
        StartCoroutine("Co_WaitForHand");
    }

    private IEnumerator Co_WaitForHand()
    {
        yield return new WaitForSeconds(1.0f);

        // Checks once per frame. With debugging enabled, pressing Space also ends the wait.
        while (!Core.Instance.RealSense.HandDetected &&
               (!Core.Instance.EnableDebugging || !Input.GetKeyDown(KeyCode.Space)))
        {
            yield return null;
        }

        m_Confirmation.gameObject.SetActive(true);

        if (ConfirmationSound != null)
        {
            AudioManager.Instance.UI.Play(ConfirmationSound);
        }

        yield return new WaitForSeconds(2.0f);

        TransitionToPop();
    }
}

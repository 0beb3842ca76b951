using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Waits for the head position to become valid, shows a confirmation, then pops itself.
/// </summary>
public class FaceRecognitionPage : InstructionsPage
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

        m_Confirmation.gameObject.SetActive(false);
    }

    public override void Hide()
    {
        base.Hide();

        // A page hidden during the wait no longer pins the FOV warning.
        Core.Instance.PageSet.GetPage<FovWarningPage>().StayVisible = false;
    }

    protected override void OnTransitionInEnd()
    {
        base.OnTransitionInEnd();

        StopCoroutine("Co_WaitForHand");
        StartCoroutine("Co_WaitForHand");
    }

    private IEnumerator Co_WaitForHand()
    {
        // Keeps the FOV warning pinned for the whole wait. The flag is cleared just before the
        // pop, or when the page hides.
        Core.Instance.PageSet.GetPage<FovWarningPage>().StayVisible = true;

        // Don't let the face just appear in the field of view and pop away - this bugs the player
        yield return new WaitForSeconds(1.0f);

        // With debugging enabled, pressing Space skips the wait for the head.
        while (!Core.Instance.RealSense.HeadPosValid && (!Core.Instance.EnableDebugging || !Input.GetKeyDown(KeyCode.Space)))
        {
            yield return null;
        }

        m_Confirmation.gameObject.SetActive(true);
        if (ConfirmationSound != null)
        {
            AudioManager.Instance.UI.Play(ConfirmationSound);
        }

        // Holds the confirmation on screen for 2 seconds before leaving.
        yield return new WaitForSeconds(2f);

        Core.Instance.PageSet.GetPage<FovWarningPage>().StayVisible = false;

        TransitionToPop();
    }
}

/*
 * Overlay page that draws left and right hand cursors from the active Kinect body every frame.
 * While that body's input is active, each primary hand gets a visible cursor. Its position comes
 * from scaling the hand's normalized position by half the page size. A progress fill shows the
 * hand's closed time against the module's close-gesture duration, and the sprite is open or closed
 * to match the body's hand state. A hand that is not primary is hidden, and both cursors are
 * hidden when there is no active input.
 */
using UnityEngine;
using UnityEngine.UI;
using Windows.Kinect;

public class CursorPage : TransitionPage
{
    public RectTransform LeftCursor;
    public RectTransform RightCursor;
    public Image LeftProgress;
    public Image RightProgress;

    public Sprite HandOpen;
    public Sprite HandClosed;

    protected override void Update()
    {
        base.Update();

        Body body = CylavelKinect2.Instance.ActiveBody;
        // When there is no active body, bodyInput is null, which sends the frame to the branch
        // that hides both cursors.
        CylavelKinect2InputModule.BodyInput bodyInput = body == null ? null : CylavelKinect2InputModule.Instance.GetBodyInput(body.TrackingId);
        if (bodyInput != null && bodyInput.IsActive)
        {
            RectTransform rt = GetComponent<RectTransform>();
            // Example: on a 1920×1080 rect, a normalized position of (1, 0.5) lands at (960, 270)
            // from the local origin. The z scale of 1 keeps the hand's own z.
            Vector3 boundary = new Vector3(rt.rect.width * 0.5f, rt.rect.height * 0.5f, 1);
            if (bodyInput.LeftHand.IsPrimary)
            {
                LeftCursor.gameObject.SetActive(true);
                LeftCursor.localPosition = Vector3.Scale(bodyInput.LeftHand.NormalizedPosition, boundary);
                // This guard avoids dividing by zero; a zero duration shows an empty fill.
                // Example: a ClosedTime of 0.5 against a duration of 1 gives a fill of 0.5,
                // clamped to 1 once it is exceeded.
                if (CylavelKinect2InputModule.Instance.CloseGestureDuration > 0)
                {
                    LeftProgress.fillAmount = Mathf.Clamp01(bodyInput.LeftHand.ClosedTime / CylavelKinect2InputModule.Instance.CloseGestureDuration);
                }
                else
                {
                    LeftProgress.fillAmount = 0;
                }
                if (bodyInput.Body.HandLeftState == HandState.Closed)
                {
                    // GetComponentInParent checks the cursor's own object first, then its
                    // ancestors, for the Image to reskin.
                    LeftCursor.GetComponentInParent<Image>().sprite = HandClosed;
                }
                else
                {
                    LeftCursor.GetComponentInParent<Image>().sprite = HandOpen;
                }
            }
            else
            {
                LeftCursor.gameObject.SetActive(false);
            }
            if (bodyInput.RightHand.IsPrimary)
            {
                RightCursor.gameObject.SetActive(true);
                RightCursor.localPosition = Vector3.Scale(bodyInput.RightHand.NormalizedPosition, boundary);
                if (CylavelKinect2InputModule.Instance.CloseGestureDuration > 0)
                {
                    RightProgress.fillAmount = Mathf.Clamp01(bodyInput.RightHand.ClosedTime / CylavelKinect2InputModule.Instance.CloseGestureDuration);
                }
                else
                {
                    RightProgress.fillAmount = 0;
                }
                if (bodyInput.Body.HandRightState == HandState.Closed)
                {
                    RightCursor.GetComponentInParent<Image>().sprite = HandClosed;
                }
                else
                {
                    RightCursor.GetComponentInParent<Image>().sprite = HandOpen;
                }
            }
            else
            {
                RightCursor.gameObject.SetActive(false);
            }
        }
        else
        {
            LeftCursor.gameObject.SetActive(false);
            RightCursor.gameObject.SetActive(false);
        }
    }
}

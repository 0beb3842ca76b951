using UnityEngine;
using System.Collections.Generic;
using Windows.Kinect;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Provides UI input events for Kinect 2.0 based mouse and joystick emulation.
/// </summary>
[RequireComponent(typeof(EventSystem))]
public class CylavelKinect2InputModule : BaseInputModule
{
    /// <summary>
    /// State of a hand-close select operation.
    /// </summary>
    public enum SelectState
    {
        /// <summary>
        /// A select runs Ready, then Selecting while the hand stays closed, then NeedsReset until
        /// the hand opens again.
        /// </summary>
        Ready,          // Ready for a new select operation.
        Selecting,      // Hand is closed and over a button.
        NeedsReset      // Hand is closed, waiting for it to open.
    }

    /// <summary>
    /// Data about a hand.
    /// </summary>
    public class Hand
    {
        /// <summary>
        /// Whether the hand is being tracked.
        /// </summary>
        public bool IsActive;

        /// <summary>
        /// Whether the hand is the one being used for interaction.
        /// </summary>
        public bool IsPrimary;

        /// <summary>
        /// The state of the hand.
        /// </summary>
        public HandState HandState;

        /// <summary>
        /// The confidence of the hand state.
        /// </summary>
        public TrackingConfidence HandConfidence;

        /// <summary>
        /// Number of seconds the hand has been in the closed state.
        /// </summary>
        public float ClosedTime;

        /// <summary>
        /// Frame count that hand was activated.
        /// </summary>
        public int ActiveSinceFrame = int.MaxValue;

        /// <summary>
        /// Position of the hand in normalized space.
        /// </summary>
        public Vector3 NormalizedPosition = Vector3.zero;

        /// <summary>
        /// Position of the hand in screen space.
        /// </summary>
        public Vector3 ScreenPosition = Vector3.zero;
    }

    /// <summary>
    /// The state of the player.
    /// </summary>
    public class BodyInput
    {
        /// <summary>
        /// The id of the tracked body.
        /// </summary>
        public ulong TrackingId;

        /// <summary>
        /// Whether player is active within the input module.
        /// </summary>
        public bool IsActive = false;

        /// <summary>
        /// Kinect data for the body.
        /// </summary>
        public Body Body;

        /// <summary>
        /// Left hand.
        /// </summary>
        public Hand LeftHand = new Hand();

        /// <summary>
        /// Right hand.
        /// </summary>
        public Hand RightHand = new Hand();

        /// <summary>
        /// Hover point object (if any).
        /// </summary>
        public GameObject HoverObject = null;

        /// <summary>
        /// Hover point button (if any).
        /// </summary>
        public Button HoverButton = null;

        /// <summary>
        /// Selection point button (if any).
        /// </summary>
        public Button SelectButton = null;

        /// <summary>
        /// Current select state.
        /// </summary>
        public SelectState SelectState = SelectState.Ready;
    }

    /// <summary>
    /// Sensitivity of the hand control.
    /// </summary>
    public float Sensitivity = 6f;
    /// <summary>
    /// Amount of smoothing for the hand,
    /// </summary>
    public float Smoothing = 0.5f;
    /// <summary>
    /// Active threshold position offset relative to center of skeleton.
    /// </summary>
    public Vector3 ActiveThresholdOffset = new Vector3(0f, 0.15f, -0.15f);
    /// <summary>
    /// Added to the hand offset before Sensitivity is applied; the X term is mirrored for the right
    /// hand.
    /// </summary>
    public Vector3 CursorOffset = new Vector3(0.2f, -0.5f, 0f);
    /// <summary>
    /// Indicates whether the cursor will be displayed.
    /// </summary>
    [HideInInspector]
    public bool EnableCursor = true;
    /// <summary>
    /// Whether the buttons snap to the hand when hovering.
    /// </summary>
    public bool EnableSnapping = false;
    /// <summary>
    /// Use the average center of the body skeleton for the control point (instead of spine base).
    /// </summary>
    public bool UseAverageCenter = false;
    /// <summary>
    /// Require high confidence reading from the Kinect on the hand state.
    /// </summary>
    public bool HighConfidenceHandTracking = false;
    /// <summary>
    /// Seconds, measured with unscaled time, that a closed hand must stay on the same button before
    /// submit fires.
    /// </summary>
    public float CloseGestureDuration = 0.5f; 

    /// <summary>
    /// Stored inputs for each player.
    /// </summary>
    private Dictionary<ulong, BodyInput> m_BodyInputs = new Dictionary<ulong,BodyInput>();

    /// <summary>
    /// Unity pointer data.
    /// </summary>
    private PointerEventData m_PointerEventData;
    /// <summary>
    /// Single instance set in Awake; a second instance throws.
    /// </summary>
    private static CylavelKinect2InputModule m_Instance = null;

    /// <summary>
    /// Gets the globally accessable instance.
    /// </summary>
    public static CylavelKinect2InputModule Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// Initializes the static instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Only one module may exist, because Instance is static and would otherwise be overwritten
        // silently.
        if (m_Instance != null)
        {
            throw new UnityException("Attempting to instantiate more than one " + GetType() + " object.");
        }
        m_Instance = this;
    }

    /// <summary>
    /// Returns whether this input module is active (i.e. Kinect is valid).
    /// </summary>
    public override bool ShouldActivateModule()
    {

        // The module activates only while a body is chosen as active, not just when the sensor is
        // valid.
        return CylavelKinect2.Instance.IsValid && CylavelKinect2.Instance.ActiveBody != null;
    }

    /// <summary>
    /// Activates the module.
    /// </summary>
    public override void ActivateModule()
    {
        base.ActivateModule();
        m_PointerEventData = new PointerEventData(eventSystem);
    }

    /// <summary>
    /// Gets the input state for a specific player.
    /// </summary>
    /// <param name="trackingId">The tracking id of the body.</param>
    /// <returns></returns>
    public BodyInput GetBodyInput(ulong trackingId)
    {
        BodyInput ret;
        m_BodyInputs.TryGetValue(trackingId, out ret);
        return ret;
    }

    /// <summary>
    /// Processes one frame of input.
    /// </summary>
    public override void Process()
    {
        if (!CylavelKinect2.Instance.UseKinect)
        {
            return;
        }

        // Every known body is cleared first, so ids absent from this frame stay inactive and are
        // reset in UpdateBodyInput.
        foreach (BodyInput input in m_BodyInputs.Values)
        {
            input.IsActive = false;
            input.Body = null;
        }

        if (EnableCursor)
        {
            foreach (Body body in CylavelKinect2.Instance.Bodies)
            {
                BodyInput input;
                // Entries are keyed by tracking id and are never removed, so each id ever seen
                // keeps its state here.
                if (!m_BodyInputs.TryGetValue(body.TrackingId, out input))
                {
                    input = new BodyInput();
                    input.TrackingId = body.TrackingId;
                    m_BodyInputs[input.TrackingId] = input;
                }

                input.IsActive = body.IsTracked;
                input.Body = body;

                UpdateBodyInput(input);
            }
        }
    }

    /// <summary>
    /// Updates the input state for a player.
    /// </summary>
    /// <param name="bodyInput">The input state to update.</param>
    private void UpdateBodyInput(BodyInput bodyInput)
    {
        // An untracked body drops its hover, selection and primary hand so that tracking it again
        // starts clean.
        if (!bodyInput.IsActive)
        {
            bodyInput.HoverObject = null;
            bodyInput.HoverButton = null;
            bodyInput.SelectButton = null;
            bodyInput.SelectState = SelectState.Ready;

            bodyInput.LeftHand.IsActive = false;
            bodyInput.LeftHand.IsPrimary = false;
            bodyInput.LeftHand.ClosedTime = 0f;

            bodyInput.RightHand.IsActive = false;
            bodyInput.RightHand.IsPrimary = false;
            bodyInput.RightHand.ClosedTime = 0f;
            
            return;
        }

        // Body center

        Body body = bodyInput.Body;
        Vector3 bodyCenter = Vector3.zero;

        if (UseAverageCenter)
        {
            // Separate counts per axis because X and Z come from the spine joints while Y comes
            // from the shoulders.
            int bX = 0;
            int bY = 0;
            int bZ = 0;

            if (body.Joints[JointType.Neck].TrackingState != TrackingState.NotTracked)
            {
                bodyCenter.x += body.Joints[JointType.Neck].Position.X;
                bX++;
            
                bodyCenter.z += body.Joints[JointType.Neck].Position.Z;
                bZ++;
            }

            if (body.Joints[JointType.SpineShoulder].TrackingState != TrackingState.NotTracked)
            {
                bodyCenter.x += body.Joints[JointType.SpineShoulder].Position.X;
                bX++;
            
                bodyCenter.z += body.Joints[JointType.SpineShoulder].Position.Z;
                bZ++;
            }

            if (body.Joints[JointType.SpineMid].TrackingState != TrackingState.NotTracked)
            {
                bodyCenter.x += body.Joints[JointType.SpineMid].Position.X;
                bX++;
            
                bodyCenter.z += body.Joints[JointType.SpineMid].Position.Z;
                bZ++;
            }
        
            if (body.Joints[JointType.SpineBase].TrackingState != TrackingState.NotTracked)
            {
                bodyCenter.x += body.Joints[JointType.SpineBase].Position.X;
                bX++;
            
                bodyCenter.z += body.Joints[JointType.SpineBase].Position.Z;
                bZ++;
            }
        
            if (body.Joints[JointType.ShoulderLeft].TrackingState != TrackingState.NotTracked)
            {
                bodyCenter.y += body.Joints[JointType.ShoulderLeft].Position.Y;
                bY++;
            }
        
            if (body.Joints[JointType.ShoulderRight].TrackingState != TrackingState.NotTracked)
            {
                bodyCenter.y += body.Joints[JointType.ShoulderRight].Position.Y;
                bY++;
            }
        
            if (body.Joints[JointType.SpineShoulder].TrackingState != TrackingState.NotTracked)
            {
                bodyCenter.y += body.Joints[JointType.SpineShoulder].Position.Y;
                bY++;
            }

            // Each axis is averaged only over tracked joints; with none tracked it stays at 0.
            if (bX > 0)
            {
                bodyCenter.x /= bX;
            }

            if (bY > 0)
            {
                bodyCenter.y /= bY;
            }

            if (bZ > 0)
            {
                bodyCenter.z /= bZ;
            }
        }
        else
        {
            bodyCenter = body.Joints[JointType.SpineBase].Position.ToVector3();
        }

        // Hand detection

        bool leftHandActive = false;
        bool rightHandActive = false;

        Vector3 rightHand = Vector3.zero;
        Vector3 leftHand = Vector3.zero;

        // The threshold is always based on spine base, even when UseAverageCenter moves the cursor
        // origin.
        var activeThreshold = body.Joints[JointType.SpineBase].Position.ToVector3() + ActiveThresholdOffset;

        if (body.Joints[JointType.HandLeft].TrackingState != TrackingState.NotTracked)
        {
            leftHand = body.Joints[JointType.HandLeft].Position.ToVector3();
            // A hand counts as raised only when it is both nearer the sensor (smaller Z) and
            // higher than the threshold.
            if (leftHand.z < activeThreshold.z && leftHand.y > activeThreshold.y)
            {
                leftHandActive = true;
            }
        }

        if (body.Joints[JointType.HandRight].TrackingState != TrackingState.NotTracked)
        {
            rightHand = body.Joints[JointType.HandRight].Position.ToVector3();
                
            if (rightHand.z < activeThreshold.z && rightHand.y > activeThreshold.y)
            {
                rightHandActive = true;
            }
        }

        // Left hand updating

        if (leftHandActive)
        {
            if (!bodyInput.LeftHand.IsActive)
            {
                bodyInput.LeftHand.IsActive = true;
                bodyInput.LeftHand.ActiveSinceFrame = Time.frameCount;
            }

            // Example: a hand 0.1 right of and 0.6 above centre with the default offsets gives
            // x=(0.1+0.2)*6=1.8, clamped to 1, and y=(0.6-0.5)*6=0.6.
            Vector3 normalizedCursorPosition = leftHand - bodyCenter;
            normalizedCursorPosition.x += CursorOffset.x;
            normalizedCursorPosition.y += CursorOffset.y;
            normalizedCursorPosition.x *= Sensitivity;
            normalizedCursorPosition.y *= Sensitivity;

            normalizedCursorPosition.x = Mathf.Clamp(normalizedCursorPosition.x, -1, 1);
            normalizedCursorPosition.y = Mathf.Clamp(normalizedCursorPosition.y, -1, 1);

            // On the frame the hand activates, the position is set directly so the smoothed cursor
            // does not slide in from its old place.
            if (bodyInput.LeftHand.ActiveSinceFrame == Time.frameCount)
            {
                bodyInput.LeftHand.NormalizedPosition = normalizedCursorPosition;
            }
            else
            {
                // With Smoothing 0.5 the cursor moves half the remaining distance each frame;
                // Smoothing 1 or more freezes it.
                bodyInput.LeftHand.NormalizedPosition += (normalizedCursorPosition - bodyInput.LeftHand.NormalizedPosition) * Mathf.Clamp01(1 - Smoothing);
            }
            
            // Screen position uses the raw clamped value, not the smoothed one, so -1..1 becomes
            // 0..width and 0..height.
            normalizedCursorPosition.x = (normalizedCursorPosition.x + 1) * 0.5f * Screen.width;
            normalizedCursorPosition.y = (normalizedCursorPosition.y + 1) * 0.5f * Screen.height;
            bodyInput.LeftHand.ScreenPosition = normalizedCursorPosition;

            bodyInput.LeftHand.HandState = body.HandLeftState;
            bodyInput.LeftHand.HandConfidence = body.HandLeftConfidence;
        }
        else
        {
            bodyInput.LeftHand.IsActive = false;
            bodyInput.LeftHand.IsPrimary = false;
            bodyInput.LeftHand.HandState = HandState.Unknown;
            bodyInput.LeftHand.HandConfidence = TrackingConfidence.Low;
            bodyInput.LeftHand.ClosedTime = 0f;
        }

        // Right hand updating

        if (rightHandActive)
        {
            if (!bodyInput.RightHand.IsActive)
            {
                bodyInput.RightHand.IsActive = true;
                bodyInput.RightHand.ActiveSinceFrame = Time.frameCount;
            }

            Vector3 normalizedRightHandPosition = rightHand - bodyCenter;
            // The X offset is mirrored so that each hand reaches the screen centre from its own
            // side of the body.
            normalizedRightHandPosition.x += -CursorOffset.x;
            normalizedRightHandPosition.y += CursorOffset.y;
            normalizedRightHandPosition.x *= Sensitivity;
            normalizedRightHandPosition.y *= Sensitivity;

            normalizedRightHandPosition.x = Mathf.Clamp(normalizedRightHandPosition.x, -1, 1);
            normalizedRightHandPosition.y = Mathf.Clamp(normalizedRightHandPosition.y, -1, 1);

            if (bodyInput.RightHand.ActiveSinceFrame == Time.frameCount)
            {
                bodyInput.RightHand.NormalizedPosition = normalizedRightHandPosition;
            }
            else
            {
                bodyInput.RightHand.NormalizedPosition += (normalizedRightHandPosition - bodyInput.RightHand.NormalizedPosition) * Mathf.Clamp01(1 - Smoothing);
            }
            
            normalizedRightHandPosition.x = (normalizedRightHandPosition.x + 1) * 0.5f * Screen.width;
            normalizedRightHandPosition.y = (normalizedRightHandPosition.y + 1) * 0.5f * Screen.height;
            bodyInput.RightHand.ScreenPosition = normalizedRightHandPosition;

            bodyInput.RightHand.HandState = body.HandRightState;
            bodyInput.RightHand.HandConfidence = body.HandRightConfidence;
        }
        else
        {
            bodyInput.RightHand.IsActive = false;
            bodyInput.RightHand.IsPrimary = false;
            bodyInput.RightHand.HandState = HandState.Unknown;
            bodyInput.RightHand.HandConfidence = TrackingConfidence.Low;
            bodyInput.RightHand.ClosedTime = 0f;
        }

        // Primary hand assignment
        // (if neither hand is assigned, set it to the hand raised highest above the activation threshold)
        if (!bodyInput.RightHand.IsPrimary && !bodyInput.LeftHand.IsPrimary)
        {
            if (bodyInput.RightHand.IsActive && bodyInput.LeftHand.IsActive)
            {
                if (leftHand.y - activeThreshold.y > rightHand.y - activeThreshold.y)
                {
                    bodyInput.LeftHand.IsPrimary = true;
                }
                else
                {
                    bodyInput.RightHand.IsPrimary = true;
                }
            }
            else if (bodyInput.RightHand.IsActive)
            {
                bodyInput.RightHand.IsPrimary = true;
            }
            else if (bodyInput.LeftHand.IsActive)
            {
                bodyInput.LeftHand.IsPrimary = true;
            }
        }
        
        // Select targeting
        
        Hand hand = null;
        if (bodyInput.RightHand.IsPrimary)
        {
            hand = bodyInput.RightHand;
        }
        else if (bodyInput.LeftHand.IsPrimary)
        {
            hand = bodyInput.LeftHand;
        }

        if (hand != null)
        {
            m_PointerEventData.Reset();
            m_PointerEventData.delta = Vector2.zero;
            m_PointerEventData.position = hand.ScreenPosition;
            m_PointerEventData.scrollDelta = Vector2.zero;

            // Uses the shared raycast cache, which is cleared straight after so the next query
            // starts empty.
            eventSystem.RaycastAll(m_PointerEventData, m_RaycastResultCache);
            m_PointerEventData.pointerCurrentRaycast = FindFirstRaycast(m_RaycastResultCache);
            m_RaycastResultCache.Clear();

            bodyInput.HoverObject = m_PointerEventData.pointerCurrentRaycast.gameObject;
            bodyInput.HoverButton = bodyInput.HoverObject != null ? bodyInput.HoverObject.GetComponentInParent<Button>() : null;

            // Snapping moves the cursor to the button centre and rebuilds the normalized position
            // from it, the inverse of the mapping above.
            if (EnableSnapping)
            {
                if (bodyInput.HoverButton != null)
                {
                    hand.ScreenPosition = bodyInput.HoverButton.GetComponent<RectTransform>().position;
                    hand.NormalizedPosition.x = hand.ScreenPosition.x / Screen.width / 0.5f - 1f;
                    hand.NormalizedPosition.y = hand.ScreenPosition.y / Screen.height / 0.5f - 1f;
                    m_PointerEventData.position = hand.ScreenPosition;

                }
            }

            HandlePointerExitAndEnter(m_PointerEventData, bodyInput.HoverObject);

            switch (bodyInput.SelectState)
            {
                case SelectState.Ready:
                    if (hand.HandState == HandState.Closed 
                        && (!HighConfidenceHandTracking || hand.HandConfidence == TrackingConfidence.High))
                    {
                        bodyInput.SelectButton = bodyInput.HoverButton;
                        // A closed hand over no button, or over a ScrollButton, must open again
                        // before it can select anything.
                        if (bodyInput.SelectButton != null && !(bodyInput.SelectButton is ScrollButton))
                        {
                            bodyInput.SelectState = SelectState.Selecting;
                        }
                        else
                        {
                            bodyInput.SelectState = SelectState.NeedsReset;
                        }
                    }
                    else
                    {
                        // While the hand is not closed, a horizontal scroll of 10 is sent every
                        // frame to whatever it hovers over.
                        m_PointerEventData.scrollDelta = new Vector2(10, 0);
                        ExecuteEvents.ExecuteHierarchy(bodyInput.HoverObject, m_PointerEventData, ExecuteEvents.scrollHandler);
                    }
                    break;
                case SelectState.Selecting:
                    // Moving off the selected button cancels the select; the hand must open before
                    // trying again.
                    if (bodyInput.SelectButton != bodyInput.HoverButton)
                    {
                        bodyInput.SelectState = SelectState.NeedsReset;
                        hand.ClosedTime = 0f;
                    }
                    else
                    {
                        if (hand.HandState == HandState.Closed
                            && (!HighConfidenceHandTracking || hand.HandConfidence == TrackingConfidence.High))
                        {
                            hand.ClosedTime += Time.unscaledDeltaTime;

                            if (hand.ClosedTime >= CloseGestureDuration)
                            {
                                bodyInput.SelectState = SelectState.NeedsReset;
                                hand.ClosedTime = 0f;
                                // Submit fires once and the state moves to NeedsReset, so holding
                                // the hand closed cannot repeat the click.
                                ExecuteEvents.ExecuteHierarchy(bodyInput.HoverObject, m_PointerEventData, ExecuteEvents.submitHandler);
                            }
                        }
                        else
                        {
                            bodyInput.SelectState = SelectState.NeedsReset;
                            hand.ClosedTime = 0f;
                        }
                    }
                    break;
                case SelectState.NeedsReset:
                    // Only an explicit Open state resets; Unknown or Lasso keep waiting.
                    if (hand.HandState == HandState.Open)
                    {
                        bodyInput.SelectState = SelectState.Ready;
                        bodyInput.SelectButton = null;
                        hand.ClosedTime = 0f;
                    }
                    break;
            }
        }
        return;
    }

    /// <summary>
    /// Not implemented.
    /// </summary>
    private void ProcessHover()
    {}

    /// <summary>
    /// Not implemented.
    /// </summary>
    private void ProcessWaitOver()
    { }

    /// <summary>
    /// Not implemented.
    /// </summary>
    private void ProcessDrag()
    {}

    /// <summary>
    /// Not implemented
    /// </summary>
    private void ProcessPress()
    {}

}

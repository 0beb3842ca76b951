/*
 * Jumping-jack exercise whose leg, elbow and arm angle thresholds are set in the inspector.
 * Enabling it calls Reset, which runs the base reset and clears the four movement flags and
 * EventSent. Update only runs the base Update.
 */
using UnityEngine;
using OpenCVFaceTracker;

public class ExerciseJumpingJacks : Exercise {
    public float LegsOutAngle = 25f;
    public float LegsInAngle = 10f;
    public float MaxElbowBendAngle = 45f;
    public float ArmToShoulderAngle = 45f;
    private bool LegsWentOut = false;
    private bool LegsWentIn = false;
    private bool ArmsWentUp = false;
    private bool ArmsWentDown = false;
    private bool EventSent = false;

    #region overrides
    void OnEnable()
    {
        Reset();
    }

    protected override void Reset() {
        base.Reset();
        LegsWentOut = LegsWentIn = ArmsWentUp = ArmsWentDown = false;
        EventSent = false;
    }

    protected override void Update() {
        base.Update();
    }
    #endregion
}

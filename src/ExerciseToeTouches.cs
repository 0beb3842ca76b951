/*
 * Toe-touch exercise whose OnEnable calls Reset. Reset clears only its two hand flags, and Update
 * only runs the base Update.
 */
using UnityEngine;
using OpenCVFaceTracker;
public class ExerciseToeTouches : Exercise {
    public float BendAngle = 77f;
    public float StraightAngle = 74f;
    private bool HandsWereAboveKnees = false;
    private bool HandsTouchedFeet = false;

    #region overrides
    void OnEnable()
    {
        Reset();
    }

    protected override void Reset() {
        HandsWereAboveKnees = HandsTouchedFeet = false;
    }

    protected override void Update() {
        base.Update();
    }
    #endregion
}

/*
 * Jog-in-place exercise with knee angle thresholds, a time window and down/up flags. Enabling it
 * calls Reset, which runs the base reset, clears both flags and records Time.time as the base
 * time. Update only runs the base Update.
 */
using UnityEngine;
using OpenCVFaceTracker;

public class ExerciseJogInPlace : Exercise {
    public float KneeBendAngle = 20f;
    public float KneeStraightAngle = 14f;
    private float BaseTime = 0f;
    private float TimeCheck = 1.0f;
    private bool WentDown = false;
    private bool WentUp = false;
    #region overrides
    void OnEnable() {
        Reset();
    }

    protected override void Reset() {
        base.Reset();
        WentDown = WentUp = false;
        BaseTime = Time.time;
    }

    protected override void Update() {
        base.Update();
    }
    #endregion
}

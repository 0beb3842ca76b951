/*
 * Squat exercise whose OnEnable calls Reset. Reset runs the base reset and then clears the down,
 * up and event-sent flags, and Update only runs the base Update.
 */
using UnityEngine;

public class ExerciseSquats : Exercise {
    public float KneeBendAngle = 25f;
    public float KneeStraightAngle = 14f;
    private bool WentDown = false;
    private bool WentUp = false;
    private bool EventSent = false;
    #region overrides
    void OnEnable()
    {
        Reset();
    }

    protected override void Reset() {
        base.Reset();
        WentDown = WentUp = false;
        EventSent = false;
    }

    protected override void Update()
    {
        base.Update();
    }
    #endregion
}

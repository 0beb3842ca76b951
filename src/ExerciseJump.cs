/*
 * Jump exercise whose OnEnable calls Reset. Reset runs the base reset and then clears the down and
 * up flags, and Update only runs the base Update.
 */
using UnityEngine;

public class ExerciseJump : Exercise {
    public float CentimetersUp = 5f;
    private bool WentDown = false;
    private bool WentUp = false;

    #region overrides
    void OnEnable()
    {
        Reset();
    }

    private float StartHips = 0f;
    private bool FirstPass = true;
    protected override void Reset() {
        base.Reset();
        WentDown = WentUp = false;
    }

    protected override void Update()
    {
        base.Update();
    }
    #endregion
}

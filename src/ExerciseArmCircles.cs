/*
 * Arm-circles exercise. Each enable resets the override and both hand totals and records the
 * current Time.time as BaseTime. Update only runs the base Space check.
 */
using UnityEngine;

//
// Exercise:  Arm Circles - Execute 10 meters of arm circles
//
public class ExerciseArmCircles : Exercise
{
    private float TimeCheck = 1.0f;
    private bool FirstPass = true;
    private float BaseTime;

    private float LeftHand = 0;
    private float RightHand = 0;

    public float MetersRequired = 10;
    public float MaxCircleArcDegrees = 120;

    private Vector3 StartLeft;
    private Vector3 StartRight;

    void OnEnable ()
    {
        Reset();
    }

    protected override void Reset ()
    {
        base.Reset();

        LeftHand = 0;
        RightHand = 0;
        // BaseTime is taken again on every enable, so each activation starts from its own time.
        BaseTime = Time.time;
    }

	protected override void Update ()
	{
        base.Update();

    }
}

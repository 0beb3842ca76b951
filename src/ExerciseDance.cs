/*
 * Dance exercise. Each enable clears the override and the hand and foot totals and stores the
 * current Time.time in BaseTime. Update only runs the base Space check.
 */
using UnityEngine;

//
// Exercise:  Dance
//
public class ExerciseDance : Exercise
{
    private float TimeCheck = 1.0f;
    private bool FirstPass = true;
    private float BaseTime;

    private float LeftHand = 0;
    private float RightHand = 0;
    private float LeftFoot = 0;
    private float RightFoot = 0;

    public float MetersRequired = 40;

    private Vector3 StartLeftHand;
    private Vector3 StartRightHand;
    private Vector3 StartLeftFoot;
    private Vector3 StartRightFoot;

    void OnEnable ()
    {
        Reset();
    }

    protected override void Reset ()
    {
        base.Reset();

        LeftHand = 0;
        RightHand = 0;
        LeftFoot = 0;
        RightFoot = 0;
        // BaseTime is refreshed on every OnEnable, not only on the first one.
        BaseTime = Time.time;
    }

	protected override void Update ()
	{
        base.Update();
    }
}

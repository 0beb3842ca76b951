/*
 * Base class for exercises. It holds materials, a display, a Good texture with its fade timings,
 * and Success and Fail events that subclasses raise through OnSuccess and OnFail. Pressing Space
 * sets Override, which stays set until Reset clears it.
 */
using UnityEngine;

public delegate void ExerciseEventHandler ();

public class Exercise: MonoBehaviour
{
    public MaterialSet MaterialSet;
    public ExerciseDisplay Display;

    public Texture Good;

    protected bool Override;

	public float FadeInGoodTime = 0.1f;
	public float FadeOutGoodTime = 0.5f;
	public float HoldGoodTime = 1;

    public event ExerciseEventHandler Success;
    public event ExerciseEventHandler Fail;

    protected void OnSuccess ()
    {
        if (Success != null)
        {
            Success();
        }
    }

    protected void OnFail ()
    {
        if (Fail != null)
        {
            Fail();
        }
    }

    protected virtual void Reset ()
    {
        Override = false;
    }

    protected virtual void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Override = true;
            Debug.Log("Skip Exercise");
        }
    }
}

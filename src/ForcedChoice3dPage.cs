/*
 * Gives a page a transition that slides the Alien from the offscreen mark to the onscreen mark on
 * show and back offscreen on hide, each over half a second. Show also sets the Alien's idle pose
 * from Core.Instance.FitnessLevel.
 */
using UnityEngine;

public class ForcedChoice3dPage : TransitionPage
{
	public Alien Alien;
	public Transform OnscreenMark;
	public Transform OffscreenMark;

	protected override void Awake ()
	{
		base.Awake ();

		PageTransition.InLength = 0.5f;
		PageTransition.OutLength = 0.5f;

		TransitionTransform inFrom = new TransitionTransform (OffscreenMark, 1);
		TransitionTransform inTo = new TransitionTransform (OnscreenMark, 1);
		
		TransitionTransform outTo = new TransitionTransform (OffscreenMark, 1);
		
		PageTransition.Add (Alien.transform, inFrom, inTo, outTo);
	}

	public override void Show ()
	{
		base.Show ();
		Alien.SetIdle (Core.Instance.FitnessLevel);
	}

	public override void Hide ()
	{
		base.Hide ();
	}
}

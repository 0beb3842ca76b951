/*
 * Slides the carousel into view and back out. Awake sets half-second in and out transitions that
 * move it from the offscreen mark to the onscreen mark and back to the offscreen mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeChoice3dPage : TransitionPage
{
	public GameObject Carousel;
	public Transform OnscreenMark;
	public Transform OffscreenMark;

	protected override void Awake()
	{
		base.Awake();

		PageTransition.InLength = 0.50f;
		PageTransition.OutLength = 0.50f;

		TransitionTransform start = new TransitionTransform(OffscreenMark, 1.0f);
		TransitionTransform onscreen = new TransitionTransform(OnscreenMark, 1.0f);
		TransitionTransform end = new TransitionTransform(OffscreenMark, 1.0f);

		PageTransition.Add(Carousel.transform, start, onscreen, end);
	}

	public override void Show()
	{
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();
	}
}

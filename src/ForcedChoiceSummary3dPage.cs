using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Summary page shows the results of the game.
/// </summary>
public class ForcedChoiceSummary3dPage : TransitionPage
{
	/// <summary>
	/// Summary companion page that shows the creature at the final fitness level.
	/// </summary>
	public Alien Alien;
	
	protected override void Awake()
	{
		base.Awake();

		PageTransition.Add(TransitionType.RightToLeft, transform, true, true);
	}
	
	public override void Show()
	{
		base.Show();
		// Uses the level as it stands when the page shows, which is the level reached when the
		// round ended.
		Alien.SetIdle(Core.Instance.FitnessLevel);
	}

	public override void Hide()
	{
		base.Hide();
	}
}

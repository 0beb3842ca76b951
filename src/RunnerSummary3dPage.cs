/*
 * Shows the 3D planet result after a runner stage: Show reads the current RunnerStage and either
 * displays the collected counts with the success animation, or zeroes the counts and plays the
 * failure animation.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class RunnerSummary3dPage : TransitionPage
{
	public Text SeedsCollectedValue;
	public Text CoinsCollectedValue;

    public Animator PlanetFailure;
    public Animator PlanetSuccess;
    
    protected override void Awake()
	{
		base.Awake();

		PageTransition.Add(TransitionType.RightToLeft, transform, true, true);
    }

    public override void Show()
    {
        base.Show();

        RunnerStage stage = (RunnerStage)Core.Instance.CurrentLevel.CurrentStage;
        CampaignMission mission = (CampaignMission)Core.Instance.CurrentMission;

        // Success depends only on the distance covered, so a destroyed ship always lands in the
        // failure branch.
        if (stage.Success)
		{
			SeedsCollectedValue.text = stage.SeedsCollected.ToString();
			CoinsCollectedValue.text = stage.CoinsCollected.ToString();

            PlanetSuccess.gameObject.SetActive(true);
            PlanetSuccess.Play("planet - the seeding", 0, 0.0f);
            PlanetFailure.gameObject.SetActive(false);
        }
        else
        {
            // A failed run forfeits its pickups; zeroing through the stage properties also clears
            // the HUD counters.
            stage.SeedsCollected = 0;
            stage.CoinsCollected = 0;
            SeedsCollectedValue.text = stage.SeedsCollected.ToString();
            CoinsCollectedValue.text = stage.CoinsCollected.ToString();

            PlanetFailure.gameObject.SetActive(true);
            PlanetFailure.Play("planet - the failing", 0, 0.0f);
            PlanetSuccess.gameObject.SetActive(false);
        }
    }
}

/*
 * Shows the finished stage's correct and incorrect totals and pushes the 3D summary page
 * alongside. Continue sends both pages out together, which is the event Co_PlayOuttro waits on
 * before it ends the stage.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Summary page shows the results of the game.
/// </summary>
public class ForcedChoiceSummaryPage : TransitionPage
{
	public Button Continue;
	public Text TotalCorrect;
	public Text TotalIncorrect;
	
	protected override void Awake()
	{
		base.Awake();
		
		Continue.onClick.AddListener(Continue_Click);

		PageTransition.Add(TransitionType.RightToLeft, transform, true, true);
	}
	
	public override void Show()
	{
		base.Show();

		// The cast throws unless the current stage is a ForcedChoiceStage.
		ForcedChoiceStage stage = (ForcedChoiceStage)Core.Instance.CurrentLevel.CurrentStage;
		TotalCorrect.text = stage.TotalCorrect.ToString();
		TotalIncorrect.text = stage.TotalIncorrect.ToString();

		ForcedChoiceSummary3dPage page3d = Core.Instance.PageSet.GetPage<ForcedChoiceSummary3dPage>();
		page3d.Push();
	}
	
	public void Continue_Click()
	{
		TransitionToPop();

		ForcedChoiceSummary3dPage page3d = Core.Instance.PageSet.GetPage<ForcedChoiceSummary3dPage>();
		page3d.TransitionToPop();
	}
}

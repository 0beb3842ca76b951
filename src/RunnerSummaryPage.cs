/*
 * Text summary shown after a runner stage. Show fills the title, overview and result text from the
 * current mission's localization terms and, when the mission shows results, pushes the 3D summary
 * page and shows the Continue button. Continue, Return or Backspace (which also flags a restart)
 * pop this page, and the 3D page with it when it was pushed.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using UnityEngine.Events;

public class RunnerSummaryPage : TransitionPage
{
	public Button Continue;

	public Text TitleText;
    public Text OverviewText;
    public Text ResultText;

    public RectTransform MissionUnlocked;

    protected override void Awake()
    {
		base.Awake();

		Continue.onClick.AddListener(Continue_Click);
		PageTransition.Add(TransitionType.RightToLeft, transform, true, true);
    }

    public override void Show()
    {
        base.Show();

        RunnerStage stage = (RunnerStage)Core.Instance.CurrentLevel.CurrentStage;
	    CampaignMission mission = (CampaignMission)Core.Instance.CurrentMission;

        TitleText.GetComponent<Localize>().SetTerm(mission.TitleTerm, null);
        OverviewText.GetComponent<Localize>().SetTerm(mission.OverviewTerm, null);

        ResultText.gameObject.SetActive(mission.ShowResults);
        // The result term follows RunnerStage.Success, which depends only on the distance reached.
        ResultText.GetComponent<Localize>().SetTerm(stage.Success ? mission.SuccessTerm : mission.FailureTerm, null);

        MissionUnlocked.gameObject.SetActive(false);

        if (mission.ShowResults)
        {
            RunnerSummary3dPage summaryPage = Core.Instance.PageSet.GetPage<RunnerSummary3dPage>();
            summaryPage.Push();
            Continue.gameObject.SetActive(true);
        }
        else
        {
            Continue.gameObject.SetActive(false);
        }
    }

    protected override void Update()
    {
        base.Update();

        // The keys work even when the Continue button is hidden; Backspace sets RestartRequested
        // before continuing.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            Continue_Click();
        }
        else if(Input.GetKeyDown(KeyCode.Backspace))
        {
            RunnerStage stage = (RunnerStage)Core.Instance.CurrentLevel.CurrentStage;
            stage.RestartRequested = true;
            Continue_Click();
        }
    }

    public void Continue_Click()
    {
        // Pops this page through its transition; the 3D page is popped too only when ShowResults
        // says Show pushed it.
        TransitionToPop();
        CampaignMission mission = (CampaignMission)Core.Instance.CurrentMission;

        if (mission.ShowResults)
        {
            RunnerSummary3dPage summaryPage = Core.Instance.PageSet.GetPage<RunnerSummary3dPage>();
            summaryPage.TransitionToPop();
        }
    }
}

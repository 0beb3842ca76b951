/*
 * Runs a campaign level as two stages in order: a free-choice stage and then a runner stage, both
 * set up from the current CampaignMission. The events of both stages are hooked before the base
 * StartLevel and unhooked in EndLevel. When the free-choice stage ends, the runner stage starts.
 * When the runner stage ends, it either restarts with the mission's base shields, if a restart was
 * requested, or the level logs both stages' results, completes the mission, unlocks the next one
 * and loads the map.
 */
using UnityEngine;

public class CampaignLevel : Level
{
    public FreeChoiceStage FreeChoiceStage;
    public RunnerStage RunnerStage;

    public override void StartLevel()
    {
        FreeChoiceStage.StageStarted += StageStarted;
        FreeChoiceStage.StageEnded += StageEnded;

        RunnerStage.StageStarted += StageStarted;
        RunnerStage.StageEnded += StageEnded;

        base.StartLevel();

        CampaignMission mission = (CampaignMission)Core.Instance.CurrentMission;
        // Shields are set to the mission's base count before the first stage, and they are set
        // again on every runner restart.
        Core.Instance.ResetShields(mission.NumBaseShields);

        FreeChoiceStage.IntroDialogue = mission.FreeChoiceIntroDialogue;
        FreeChoiceStage.Options = mission.FreeChoiceOptions;

        RunnerStage.RunnerSet = mission.RunnerSet;
        RunnerStage.IntroDialogue = mission.RunnerIntroDialogue;
        RunnerStage.SuccessDialogue = mission.RunnerSuccessDialogue;
        RunnerStage.FailureDialogue = mission.RunnerFailureDialogue;

        CurrentStage = FreeChoiceStage;
        CurrentStage.StartStage();
    }

    public override void EndLevel()
    {
        FreeChoiceStage.StageStarted -= StageStarted;
        FreeChoiceStage.StageEnded -= StageEnded;

        RunnerStage.StageStarted -= StageStarted;
        RunnerStage.StageEnded -= StageEnded;

        base.EndLevel();
    }

    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Core.Instance.PageSet.GetPage<PausePage>().PushDialog();
        }
    }

    private void StageStarted(Stage stage)
    {
    }

    private void StageEnded(Stage stage)
    {
        if (stage == FreeChoiceStage)
        {
            CurrentStage = RunnerStage;
            CurrentStage.StartStage();
        }
        else if (stage == RunnerStage)
        {
            // CurrentStage is still RunnerStage here, so a restart replays the same stage with
            // shields restored, just as on the first attempt.
            if (RunnerStage.RestartRequested)
            {
                CampaignMission mission = (CampaignMission)Core.Instance.CurrentMission;
                Core.Instance.ResetShields(mission.NumBaseShields);

                CurrentStage.StartStage();
            }
            else
            {
                // Results are logged only once, after a runner run that ends without a restart
                // request.
                Analytics.Instance.LogMission("FreeChoice.TotalCorrect", FreeChoiceStage.TotalCorrect.ToString());
                Analytics.Instance.LogMission("FreeChoice.TotalIncorrect", FreeChoiceStage.TotalIncorrect.ToString());

                Analytics.Instance.LogMission("Runner.Success", RunnerStage.Success.ToString());

                Core.Instance.CurrentMission.Complete();
                Core.Instance.CurrentMission.UnlockNextMission();
                Core.Instance.LoadMap();
            }
        }
    }
}

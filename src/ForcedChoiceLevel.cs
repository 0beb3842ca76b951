/*
 * Runs a forced-choice mission as a level with a single stage. On start it subscribes to the
 * stage's events and loads the current mission's menu and intro dialogue into the stage before
 * starting it. When that stage ends, it logs the correct and incorrect totals, completes the
 * mission, unlocks the next one and returns to the map.
 */
using UnityEngine;

public class ForcedChoiceLevel : Level
{
    public ForcedChoiceStage ForcedChoiceStage;

    public override void StartLevel()
    {
        ForcedChoiceStage.StageStarted += StageStarted;
        ForcedChoiceStage.StageEnded += StageEnded;

        base.StartLevel();

        // The cast throws if the current mission is not a ForcedChoiceMission.
        ForcedChoiceMission mission = (ForcedChoiceMission)Core.Instance.CurrentMission;

        ForcedChoiceStage.Menu = Core.Instance.FoodData.GetMenu<ForcedChoiceMenu>(mission.MenuName);
        ForcedChoiceStage.IntroDialogue = mission.ForcedChoiceIntroDialogue;

        CurrentStage = ForcedChoiceStage;
        CurrentStage.StartStage();
    }

    public override void EndLevel()
    {
        // Unsubscribing here keeps a later StartLevel from attaching the handlers twice, which
        // would log and complete the mission twice.
        ForcedChoiceStage.StageStarted -= StageStarted;
        ForcedChoiceStage.StageEnded -= StageEnded;

        base.EndLevel();
    }

    protected override void Update()
    {
        base.Update();

        // Escape pushes the pause page as a dialog, so the level stays up beneath it.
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
        if (stage == ForcedChoiceStage)
        {
            Analytics.Instance.LogMission("ForcedChoice.TotalCorrect", ForcedChoiceStage.TotalCorrect.ToString());
            Analytics.Instance.LogMission("ForcedChoice.TotalIncorrect", ForcedChoiceStage.TotalIncorrect.ToString());

            Core.Instance.CurrentMission.Complete();
            Core.Instance.CurrentMission.UnlockNextMission();
            Core.Instance.LoadMap();
        }
    }
}

/*
 * Runs an assessment level made of a single quick-sort stage that is set up from the current
 * mission. StartLevel hooks the stage's events before the base start, then copies the menu, intro
 * dialogue and duration from the mission and starts the stage. EndLevel unhooks the events. When
 * the stage ends, its counts are logged to analytics, the mission is completed, the next one is
 * unlocked and the map is loaded.
 */
using UnityEngine;

public class AssessmentLevel : Level
{
    public QuickSortStage QuickSortStage;

    public override void StartLevel()
    {
        // The handlers are attached before StartStage, so the end event reaches StageEnded even if
        // the stage ends during its own start.
        QuickSortStage.StageStarted += StageStarted;
        QuickSortStage.StageEnded += StageEnded;

        base.StartLevel();

        // This cast throws if the current mission is not an AssessmentMission.
        AssessmentMission mission = (AssessmentMission)Core.Instance.CurrentMission;

        QuickSortStage.Menu = Core.Instance.FoodData.GetMenu<QuickSortMenu>(mission.MenuName);
        QuickSortStage.IntroDialogue = mission.QuickSortIntroDialogue;
        QuickSortStage.Duration = mission.Duration;

        CurrentStage = QuickSortStage;
        CurrentStage.StartStage();
    }

    public override void EndLevel()
    {
        QuickSortStage.StageStarted -= StageStarted;
        QuickSortStage.StageEnded -= StageEnded;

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
        // The handler reacts only to this level's own quick-sort stage.
        if (stage == QuickSortStage)
        {
            Analytics.Instance.LogMission("QuickSort.TotalCorrect", QuickSortStage.TotalCorrect.ToString());
            Analytics.Instance.LogMission("QuickSort.TotalIncorrect", QuickSortStage.TotalIncorrect.ToString());
            Analytics.Instance.LogMission("QuickSort.MenuItemsRemaining", QuickSortStage.MenuItemsRemaining.ToString());

            Core.Instance.CurrentMission.Complete();
            Core.Instance.CurrentMission.UnlockNextMission();
            Core.Instance.LoadMap();
        }
    }
}

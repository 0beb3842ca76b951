using UnityEngine;

public class OutroLevel : Level
{
    public OutroStage OutroStage;

    public override void StartLevel()
    {
        OutroStage.StageStarted += StageStarted;
        OutroStage.StageEnded += StageEnded;
        base.StartLevel();

        CurrentStage = OutroStage;
        CurrentStage.StartStage();
    }

    public override void EndLevel()
    {
        OutroStage.StageStarted -= StageStarted;
        OutroStage.StageEnded -= StageEnded;
        base.EndLevel();
    }

    protected override void Update()
    {
        base.Update();
        // During the cutscene Escape only skips the movie (CutscenePage), it does not pause.
        if (Input.GetKeyDown(KeyCode.Escape) && !(Core.Instance.PageSet.CurrentPage is CutscenePage))
        {
            Core.Instance.PageSet.GetPage<PausePage>().PushDialog();
        }
    }

    private void StageStarted(Stage stage)
    {
    }

    private void StageEnded(Stage stage)
    {
        // The outro has cleared every page by now; the game goes back to its front.
        if (stage == this.OutroStage)
        {
            Core.Instance.CurrentMission.Complete();
            Core.Instance.CurrentMission.UnlockNextMission();
            Core.Instance.LoadUI();
        }
    }
}

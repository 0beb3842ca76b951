/*
 * Runs a level made of one dialogue stage whose dialogue comes from the current mission; ending
 * that stage completes the mission, unlocks the next and returns to the map.
 */
using UnityEngine;

public class LearningLevel : Level
{
    public DialogueStage DialogueStage;

    public override void StartLevel()
    {
        // Handlers are attached before base.StartLevel, so they are in place when the stage is
        // started below.
        DialogueStage.StageStarted += StageStarted;
        DialogueStage.StageEnded += StageEnded;
        base.StartLevel();

        // Requires the current mission to be a LearningMission, otherwise the cast throws.
        DialogueStage.Dialogue = ((LearningMission)Core.Instance.CurrentMission).Dialogue;
        CurrentStage = DialogueStage;
        CurrentStage.StartStage();
    }

    public override void EndLevel()
    {
        // Handlers are removed before base.EndLevel ends the current stage, so any event raised
        // then is not handled here.
        DialogueStage.StageStarted -= StageStarted;
        DialogueStage.StageEnded -= StageEnded;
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
        if (stage == this.DialogueStage)
        {
            Core.Instance.CurrentMission.Complete();
            Core.Instance.CurrentMission.UnlockNextMission();
            Core.Instance.LoadMap();
        }
    }
}

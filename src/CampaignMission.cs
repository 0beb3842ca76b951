/*
 * Campaign mission data: the runner set, text terms, base shield count, free-choice options and
 * the four dialogues shown by its stages.
 */
using UnityEngine;

public class CampaignMission: Mission
{
    public RunnerSet RunnerSet;
    public string TitleTerm;

    public string OverviewTerm;
    public bool ShowResults = true;

    public string SuccessTerm;
    public string FailureTerm;

    public int NumBaseShields;

    public FreeChoiceStage.FreeChoiceOptions FreeChoiceOptions;

    public Dialogue FreeChoiceIntroDialogue;
    public Dialogue RunnerIntroDialogue;
    public Dialogue RunnerSuccessDialogue;
    public Dialogue RunnerFailureDialogue;

    /// <summary>
    /// On top of the base reset, this clears WasShown on all four dialogues, so a replayed mission
    /// treats them as not yet shown.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        FreeChoiceIntroDialogue.WasShown = false;
        RunnerIntroDialogue.WasShown = false;
        RunnerSuccessDialogue.WasShown = false;
        RunnerFailureDialogue.WasShown = false;
    }
}

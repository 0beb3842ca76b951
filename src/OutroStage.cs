using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using I2.Loc;

/// <summary>
/// Final stage: shows the message, then the HUD exit, then the cutscene, then clears all pages.
/// </summary>
public class OutroStage : Stage
{
    public string Message = string.Empty;
    public AudioClip MessageSound;

    public override void StartStage()
    {
        base.StartStage();

        StartCoroutine(PlayOutro());
    }

    public override void EndStage()
    {
        base.EndStage();
    }

    IEnumerator PlayOutro()
    {
        int transitionCount = 0;
        // A single counter is shared by every handler. It is reset to 0 before each wait.
        PageEventHandler transitionHandler = (page) => { transitionCount++; };

        OutroPage outroPage = Core.Instance.PageSet.GetPage<OutroPage>();
        HudPage hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        CutscenePage cutscenePage = Core.Instance.PageSet.GetPage<CutscenePage>();

        // Transition in the outro page
        transitionCount = 0;
        outroPage.SetMessage(Message);
        outroPage.TransitionInEnd += transitionHandler;
        outroPage.TransitionOutEnd += transitionHandler;
        Core.Instance.PageSet.Push(outroPage);
        // Waits for the outro page to finish transitioning in.
        while (transitionCount < 1)
            yield return null;

        // Play the WIN message
        // Play audio
        AudioManager.Instance.UI.Play(MessageSound);

        // Animate the HUD time element
        hudPage.HighlightTime(true);

        // Wait for the outro page to transition out
        transitionCount = 0;
        // Only the Continue button ends this wait, through the outro page's transition out.
        while (transitionCount < 1)
            yield return null;

        // Shut down the anim
        hudPage.HighlightTime(false);

        // Remove the outro page handlers
        outroPage.TransitionInEnd -= transitionHandler;
        outroPage.TransitionOutEnd -= transitionHandler;

        // Transition out the hud page
        transitionCount = 0;
        hudPage.TransitionOutEnd += transitionHandler;
        hudPage.SetupMapTransition();
        hudPage.TransitionToPop();
        while (transitionCount < 1)
            yield return null;

        hudPage.TransitionOutEnd -= transitionHandler;

        // Transition in the cutscene page
        transitionCount = 0;
        cutscenePage.TransitionInEnd += transitionHandler;
        cutscenePage.TransitionOutEnd += transitionHandler;
        Core.Instance.PageSet.Push(cutscenePage);
        // Waits for 2 events: the cutscene's transition in, then its transition out.
        while (transitionCount < 2)
            yield return null;

        cutscenePage.TransitionInEnd -= transitionHandler;
        cutscenePage.TransitionOutEnd -= transitionHandler;

        // Remove all pages
        Core.Instance.PageSet.PopAll();

        EndStage();
    }
}

/*
 * Starts the map level by picking the pages to show. If the HUD is already the current page, it
 * slides back in and the 2D and 3D map pages are pushed at once. Otherwise the HUD intro plays,
 * and then either quick play sets up a user and goes straight to the map, or the experiment login
 * page is pushed. Login steps are chained through TransitionOutEnd handlers. Each handler detaches
 * itself before attaching the next, and EndLevel detaches them all and pops the map and login
 * pages. Update sends Escape to the pause dialog and, with cheats on, handles a quick-mission key
 * and shield changes.
 */
using UnityEngine;

public class MapLevel : Level
{
    /// <summary>
    /// Dialogue that CutscenePage_TransitionOutEnd gives to the dialogue page before the login page
    /// is pushed.
    /// </summary>
    public Dialogue PreLoginDialogue;
    /// <summary>
    /// Dialogue shown after either login page transitions out; when it ends, the map pages are
    /// pushed.
    /// </summary>
    public Dialogue PostLoginDialogue;

    /// <summary>
    /// Mission started by the R cheat key in Update; the key does nothing while this is null.
    /// </summary>
    public Mission QuickMission;

    //---------------------------------------------------------------------------------------------
    public MapLevel()
    {
    }

    //-----------------------------------------------------------------------------------------
    public override void StartLevel()
    {
        LogAnalytics = false;

        HudPage hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        // If the HUD is already on top, it transitions back in with the map setup and the map
        // pages are pushed straight away, with no login or dialogue.
        if (hudPage == Core.Instance.PageSet.CurrentPage)
        {
            hudPage.SetupMapTransition();
            hudPage.TransitionIn();

            Core.Instance.PageSet.GetPage<MapPage>().Push();
            Core.Instance.PageSet.GetPage<Map3dPage>().Push();
        }
        else
        {
            hudPage.SetupIntroTransition();
            hudPage.Push();

            // Clearing the star makes MapPage.Show open in the closed view with its back button
            // hidden.
            Core.Instance.PageSet.GetPage<MapPage>().CurrentStar = null;

            // Quick play configures user 0 with a fixed name, sets up the first day and pushes the
            // map pages, skipping login and dialogue.
            if (Core.Instance.EnableQuickPlay)
            {
                Core.Instance.ConfigureUser(0, "Quickplay");
                Core.Instance.SetupDay1();

                Core.Instance.PageSet.GetPage<MapPage>().Push();
                Core.Instance.PageSet.GetPage<Map3dPage>().Push();               
            }
			else
			{
                // Without quick play the user gets an empty name, and the map is reached only
                // after the experiment login page transitions out and its handler runs the
                // post-login dialogue.
                Core.Instance.ConfigureUser(0, string.Empty);

                ExperimentLoginPage experimentLoginPage = Core.Instance.PageSet.GetPage<ExperimentLoginPage>();
                experimentLoginPage.TransitionOutEnd += ExperimentLoginPage_TransitionOutEnd;
                experimentLoginPage.Push();
            }
        }
        // The base start runs last, after the pages for the chosen path have been pushed.
        base.StartLevel();
    }

    //-----------------------------------------------------------------------------------------
    public override void EndLevel()
    {
        // Every handler is detached, including ones that may not be attached, so no step of an
        // unfinished login chain can fire after the level ends.
        Core.Instance.PageSet.GetPage<CutscenePage>().TransitionOutEnd -= CutscenePage_TransitionOutEnd;
        Core.Instance.PageSet.GetPage<DialoguePage>().TransitionOutEnd -= PreLoginDialogue_TransitionOutEnd;
        Core.Instance.PageSet.GetPage<DialoguePage>().TransitionOutEnd -= PostLoginDialogue_TransitionOutEnd;
        Core.Instance.PageSet.GetPage<LoginPage>().TransitionOutEnd -= LoginPage_TransitionOutEnd;
        Core.Instance.PageSet.GetPage<ExperimentLoginPage>().TransitionOutEnd -= ExperimentLoginPage_TransitionOutEnd;

        PageSet pageSet = Core.Instance.PageSet;
        // Pops from the top while the current page is a map or login page, and stops at the first
        // other page, which stays on the stack.
        while (pageSet.CurrentPage is MapPage ||
               pageSet.CurrentPage is Map3dPage ||
               pageSet.CurrentPage is LoginPage||
               pageSet.CurrentPage is ExperimentLoginPage)
            Core.Instance.PageSet.Pop();

        base.EndLevel();
    }

    //-----------------------------------------------------------------------------------------
    private void CutscenePage_TransitionOutEnd(Page page)
    {
        // Each handler detaches itself first, so a later transition of the same shared page does
        // not run this step again.
        Core.Instance.PageSet.GetPage<CutscenePage>().TransitionOutEnd -= CutscenePage_TransitionOutEnd;

        DialoguePage dialoguePage = Core.Instance.PageSet.GetPage<DialoguePage>();
        dialoguePage.Dialogue = PreLoginDialogue;
        dialoguePage.TransitionOutEnd += PreLoginDialogue_TransitionOutEnd;

        dialoguePage.Push();
    }

    //-----------------------------------------------------------------------------------------
    private void PreLoginDialogue_TransitionOutEnd(Page page)
    {
        Core.Instance.PageSet.GetPage<DialoguePage>().TransitionOutEnd -= PreLoginDialogue_TransitionOutEnd;

        LoginPage loginPage = Core.Instance.PageSet.GetPage<LoginPage>();
        loginPage.TransitionOutEnd += LoginPage_TransitionOutEnd;

        loginPage.Push();
    }

    //-----------------------------------------------------------------------------------------
    private void LoginPage_TransitionOutEnd(Page page)
    {
        // Detaching here matters because the dialogue page is reused, and the next step subscribes
        // a different handler to it.
        Core.Instance.PageSet.GetPage<LoginPage>().TransitionOutEnd -= LoginPage_TransitionOutEnd;

        DialoguePage dialoguePage = Core.Instance.PageSet.GetPage<DialoguePage>();
        dialoguePage.Dialogue = PostLoginDialogue;
        dialoguePage.TransitionOutEnd += PostLoginDialogue_TransitionOutEnd;

        dialoguePage.Push();
    }

    //-----------------------------------------------------------------------------------------
    private void ExperimentLoginPage_TransitionOutEnd(Page page)
    {
        // The experiment login goes straight to the post-login dialogue, with no pre-login
        // dialogue before it.
        Core.Instance.PageSet.GetPage<ExperimentLoginPage>().TransitionOutEnd -= ExperimentLoginPage_TransitionOutEnd;

        DialoguePage dialoguePage = Core.Instance.PageSet.GetPage<DialoguePage>();
        dialoguePage.Dialogue = PostLoginDialogue;
        dialoguePage.TransitionOutEnd += PostLoginDialogue_TransitionOutEnd;

        dialoguePage.Push();
    }


    //-----------------------------------------------------------------------------------------
    private void PostLoginDialogue_TransitionOutEnd(Page page)
    {
        // Last step of the chain: after detaching, the 2D map page is pushed first and the 3D map
        // page above it.
        Core.Instance.PageSet.GetPage<DialoguePage>().TransitionOutEnd -= PostLoginDialogue_TransitionOutEnd;

        Core.Instance.PageSet.GetPage<MapPage>().Push();
        Core.Instance.PageSet.GetPage<Map3dPage>().Push();
    }

    //=============================================================================================
    #region Update
    //=============================================================================================
    protected override void Update()
    {
        base.Update();

        // While paused, no keys are handled, so Escape cannot push another pause dialog.
        if (Core.Instance.Paused)
            return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Is there a cutscene
            if (Core.Instance.PageSet.CurrentPage is CutscenePage)
                return;

            // Escape opens the pause page as a dialog unless a cutscene page is on top.
            Core.Instance.PageSet.GetPage<PausePage>().PushDialog();
        }
        else if (Core.Instance.EnableCheats)
        {
            // R starts QuickMission through the map page, the same way a mission start click does.
            if (Input.GetKeyDown(KeyCode.R) && QuickMission != null)
            {
                Core.Instance.PageSet.GetPage<MapPage>().StartMission(QuickMission);
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                // With either Shift key held, S lowers shields by 5; otherwise it raises them by
                // 5.
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                    Core.Instance.ModifyShields(-5);
                else
                    Core.Instance.ModifyShields(5);
            }
        }
    }

    #endregion
}

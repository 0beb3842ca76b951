/*
 * Starts the third mission of the first star with quickplay and cheats and walks through the pause
 * menu. Escape freezes the timer at 16.50, Help opens the tab clicked and Back returns to the
 * pause page, and Escape resumes. QuitLevel then leaves for the map, and ExitGame ends the
 * program.
 */
using Xunit;

public class PauseTests
{
    private const string Missions = "Scene/Pages/MapPage/Missions/MissionButton(Clone)";

    [Fact]
    public void EscapePausesTheTimerHelpKeepsItPausedQuitGoesToTheMapAndExitQuits()
    {
        string output = Play.Run("click Scene/Pages/MapPage/Stars/Star1/StarButton(Clone)\nwait 1.5\nkey U\nwait 0.5\n"
            + "click " + Missions + "[2]\nclick " + Missions + "[2]/Callout/Start\nwait 8\nkey Escape\nwait 0.5\nshow\nwait 3\n"
            + "click Scene/Pages/PausePage/Help\nwait 1\nclick Scene/Pages/HelpPage/BamButton\nshow\nclick Scene/Pages/HelpPage/Back\nwait 1\nshow\n"
            + "key Escape\nwait 1\nshow\nkey Escape\nwait 0.5\nclick Scene/Pages/PausePage/QuitLevel\nwait 1\nshow\n"
            + "key Escape\nwait 0.5\nclick Scene/Pages/PausePage/ExitGame\nshow\n", "--quickplay", "--cheats");
        string[] shows = output.Split("> show");
        Assert.Contains("QuickSort3dPage > PausePage  (paused)", shows[1]);
        Assert.Contains("TimeRemaining = \"16.50\"", shows[1]);
        Assert.Contains("QuickSort3dPage > HelpPage  (paused)", shows[2]);
        Assert.Contains("HelpPage/BamTab", shows[2]);
        Assert.DoesNotContain("HelpPage/OverviewTab", shows[2]);
        Assert.Contains("QuickSort3dPage > PausePage  (paused)", shows[3]);
        // The timer still reads 16.50 after three more seconds and a visit to Help, so it does not
        // run while paused.
        Assert.Contains("TimeRemaining = \"16.50\"", shows[3]);
        Assert.Contains("pages: HudPage > NutrientsPage > QuickSort3dPage\n", shows[4]);
        Assert.DoesNotContain("TimeRemaining = \"16.50\"", shows[4]);
        Assert.Contains("pages: HudPage > MapPage > Map3dPage\n", shows[5]);
        Assert.EndsWith("quit\n", output);
        // Six pieces mean five shows were printed; the show after ExitGame never prints because
        // the program quits first.
        Assert.Equal(6, shows.Length);
    }
}

/*
 * Plays the last mission of the first star with cheats. It checks the outro page with its message,
 * sound and time highlight, then the cutscene, then the login page again.
 */
using Xunit;

public class OutroTests
{
    private const string Outro = "type UserName Ada\nclick PlayDay1\nwait 1\nclick Next\nwait 0.5\nclick Next\nwait 0.5\nclick Next\nwait 1\n"
        + "click Scene/Pages/MapPage/Stars/Star1/StarButton(Clone)\nwait 1.5\nkey U\nwait 0.5\n"
        + "click Scene/Pages/MapPage/Missions/MissionButton(Clone)[4]\nclick Scene/Pages/MapPage/Missions/MissionButton(Clone)[4]/Callout/Start\nwait 1\nshow\n"
        + "click Continue\nwait 1.5\nshow\n";

    /// <summary>
    /// Both ways out of the cutscene are run, waiting it out or pressing Space, and each must end
    /// on the login page with the highlight gone.
    /// </summary>
    [Theory]
    [InlineData("wait 3\n")]
    [InlineData("key Space\nwait 1\n")]
    public void OutroShowsTheMessageThenTheCutsceneThenTheFront(string end)
    {
        string[] shows = Play.Run(Outro + end + "show\n", "--cheats").Split("> show");
        Assert.Contains("pages: HudPage > OutroPage", shows[1]);
        Assert.Contains("OutroPage/Background/Text = \"Outro/Message\nWell done!\"", shows[1]);
        Assert.Contains("sounds: OutroMessage", shows[1]);
        Assert.Contains("mark   Scene/Pages/HudPage/TimeHighlight", shows[1]);
        Assert.Contains("pages: CutscenePage\n", shows[2]);
        Assert.Contains("CutscenePage/MovieImage = Cutscene", shows[2]);
        Assert.Contains("pages: HudPage > ExperimentLoginPage", shows[3]);
        Assert.DoesNotContain("TimeHighlight", shows[3]);
    }
}

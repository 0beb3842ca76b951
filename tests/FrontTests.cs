/*
 * Drives the program through one scripted session and checks what each show prints: the login page
 * before and after a name is typed, the dialogue after PlayDay1, the map with a locked second
 * star, and then the first star's missions with their callout, lock and attention marks.
 */
using Xunit;

public class FrontTests
{
    /// <summary>
    /// Shared opening: show, type the name, show, press PlayDay1, show, then advance three dialogue
    /// lines with waits between them.
    /// </summary>
    private const string Login = "show\ntype UserName Ada\nshow\nclick PlayDay1\nwait 1\nshow\nclick Next\nwait 0.5\nclick Next\nwait 0.5\nclick Next\nwait 1\n";
    private const string Star1 = "Scene/Pages/MapPage/Stars/Star1/StarButton(Clone)";
    private const string Missions = "Scene/Pages/MapPage/Missions/MissionButton(Clone)";

    [Fact]
    public void LoginPlaysTheDialogueThenOpensAStarAndItsMissions()
    {
        string output = Play.Run(Login + "show\nclick Scene/Pages/MapPage/Stars/Star2/StarButton(Clone)\nwait 1.5\nshow\nclick " + Star1 + "\nwait 1.5\nclick " + Missions + "[0]\nshow\n");
        // Splitting on the "> show" marker makes shows[n] the output of the n-th show, while
        // shows[0] holds whatever came before the first one.
        string[] shows = output.Split("> show");
        Assert.Contains("pages: HudPage > ExperimentLoginPage", shows[1]);
        // PlayDay1 is off before any name is typed and turns on once one is (shows[2]).
        Assert.Contains("PlayDay1 (off)", shows[1]);
        Assert.DoesNotContain("PlayDay1 (off)", shows[2]);
        Assert.Contains("pages: HudPage > DialoguePage", shows[3]);
        Assert.Contains("LeftPanel/Text = \"Dialogue/PostLogin/1\"", shows[3]);
        Assert.Contains("pages: HudPage > MapPage > Map3dPage", shows[4]);
        Assert.Contains("user: Ada", shows[4]);
        Assert.Contains("Star2/StarButton(Clone)/Lock", shows[4]);
        // Clicking the locked Star2 lists no mission button, so a locked star opens nothing.
        Assert.DoesNotContain("button " + Missions, shows[5]);
        Assert.Contains(Missions + "[0]/Callout open", shows[6]);
        Assert.Contains(Missions + "[1]/Lock", shows[6]);
        Assert.Contains(Missions + "[0]/Attention", shows[6]);
    }
}

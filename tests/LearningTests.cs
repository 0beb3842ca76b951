/*
 * Plays the first learning mission end to end, with analytics written under a Logs folder. It
 * checks which panels, character and learning-support mark each dialogue line shows, and that
 * Escape pauses over the dialogue. It then checks that finishing the mission unlocks the next one
 * on the map, and that the user's log records the mission with start, end and elapsed time.
 */
using System.IO;
using Xunit;

public class LearningTests
{
    private const string Missions = "Scene/Pages/MapPage/Missions/MissionButton(Clone)";

    [Fact]
    public void LearningMissionPlaysItsDialogueThenCompletesAndSavesItsAnalytics()
    {
        string script = "type UserName Ada\nclick PlayDay1\nwait 1\nclick Next\nwait 0.5\nclick Next\nwait 0.5\nclick Next\nwait 1\n"
            + "click Scene/Pages/MapPage/Stars/Star1/StarButton(Clone)\nwait 1.5\nclick " + Missions + "[0]\nclick " + Missions + "[0]/Callout/Start\nwait 2\n"
            + "show\nclick Next\nwait 0.5\nshow\nkey Escape\nwait 0.5\nshow\nclick Resume\nwait 1\nclick Next\nwait 0.5\nshow\nclick Next\nwait 2\nshow\n";
        string folder;
        // The out overload returns the temporary working folder, so the analytics log written
        // under it can be read after the run.
        string[] shows = Play.Run(script, out folder, "--analytics", "Logs").Split("> show");
        Assert.Contains("LeftPanel/Text = \"Dialogue/Learning/1\"", shows[1]);
        Assert.Contains("LeftPanel/Character = DocBohdie", shows[1]);
        Assert.DoesNotContain("RightPanel", shows[1]);
        Assert.Contains("RightPanel/Name = \"Dialogue/Common/DirScarlett\"", shows[2]);
        Assert.Contains("RightPanel/Text = \"Dialogue/Learning/2\"", shows[2]);
        Assert.Contains("mark   Scene/Pages/DialoguePage/LearningSupport", shows[2]);
        Assert.Contains("pages: HudPage > DialoguePage > PausePage  (paused)", shows[3]);
        Assert.Contains("LeftPanel/Text = \"Dialogue/Learning/3\"", shows[4]);
        Assert.DoesNotContain("LearningSupport", shows[4]);
        Assert.Contains("pages: HudPage > MapPage > Map3dPage", shows[5]);
        Assert.DoesNotContain(Missions + "[0]/Attention", shows[5]);
        Assert.DoesNotContain(Missions + "[1]/Lock", shows[5]);
        Assert.Contains(Missions + "[1]/Attention", shows[5]);
        Assert.Contains(Missions + "[2]/Lock", shows[5]);
        string log = File.ReadAllText(Path.Combine(folder, "Logs", "0_Ada.txt"));
        Assert.Contains("[Mission] LearningMission", log);
        // Carriage returns are dropped so the three lines match under either line ending. The
        // [1-9] requires the elapsed time to start with a nonzero digit.
        Assert.Matches("StartTime=.+\nEndTime=.+\nElapsedTime=[1-9]", log.Replace("\r", ""));
    }
}

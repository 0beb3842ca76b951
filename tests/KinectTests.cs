/*
 * Replays recorded Kinect data through the program. One run checks that a closed hand presses
 * dialogue buttons only after login and drives the cursor page. Another checks that the tracked
 * body steers the runner ship.
 */
using System;
using System.IO;
using Xunit;

public class KinectTests
{
    private const string Missions = "Scene/Pages/MapPage/Missions/MissionButton(Clone)";

    /// <summary>
    /// The recording files sit in a Data folder three levels above the test binaries. The path is
    /// made absolute because the program runs in its own temporary working folder.
    /// </summary>
    private static string Recording(string name)
    {
        return Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../Data", name));
    }

    [Fact]
    public void ClosedHandPressesNextButNotOnTheLoginPageAndTheBodySteersTheRunner()
    {
        string output = Play.Run("type UserName Ada\nwait 1\nshow\nclick PlayDay1\nwait 1\nwait 1.5\nshow\nsend Scene/Pages/CursorPage Push\nshow\n",
            "--debugging", "--kinect", Recording("kinect-press.txt"));
        string[] shows = output.Split("> show");
        Assert.Contains("pages: HudPage > ExperimentLoginPage", shows[1]);
        Assert.Contains("user:  ", shows[1]);
        Assert.Contains("kinect: off  skeleton Body:7 (25 joints)", shows[1]);
        // Once past login, the closed hand over Next has advanced the dialogue to its second line.
        Assert.Contains("kinect: on  body 7  cursor right (1651,86) Closed 0.00 over Scene/Pages/DialoguePage/Next", shows[2]);
        Assert.Contains("RightPanel/Text = \"Dialogue/PostLogin/2\"", shows[2]);
        Assert.Contains("cursor Scene/Pages/CursorPage/RightCursor = HandClosed at (691,-454)", shows[3]);

        // A second run with quickplay and cheats goes straight into a runner mission, where the
        // recorded body puts the ship at x -3.0.
        output = Play.Run("click Scene/Pages/MapPage/Stars/Star1/StarButton(Clone)\nwait 1.5\nkey U\nclick " + Missions + "[1]\nclick " + Missions + "[1]/Callout/Start\nwait 2\nkey W\nwait 2\nshow\n",
            "--quickplay", "--cheats", "--kinect", Recording("kinect-runner.txt"));
        Assert.Contains("pages: HudPage > RunnerPage", Play.LastShow(output));
        Assert.Contains("kinect: on  body 7  ship x -3.0", Play.LastShow(output));
    }
}

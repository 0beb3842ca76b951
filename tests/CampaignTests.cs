/*
 * Plays mission 1 of star 1 from the free-choice plate, through the runner, to its summary and
 * back to the map, checking each show. It then reads the analytics file written under the run's
 * folder.
 */
using System.IO;
using Xunit;

public class CampaignTests
{
    private const string Carousel = "Scene/Pages/HudPage/FreeChoice/FoodCarousel/";
    private const string Plate = "Scene/Pages/HudPage/FreeChoice/FoodPlate/";

    [Fact]
    public void FreeChoiceThenRunnerAlongTheLanesCompletesTheMission()
    {
        // The out parameter receives the folder the run wrote to. The timed arrow keys fall after
        // the second carousel Select, during the runner.
        string output = Play.Run(
            "click Scene/Pages/MapPage/Stars/Star1/StarButton(Clone)\nwait 1.5\nkey U\n" +
            "click Scene/Pages/MapPage/Missions/MissionButton(Clone)[1]\nclick Scene/Pages/MapPage/Missions/MissionButton(Clone)[1]/Callout/Start\nwait 3\n" +
            "click " + Carousel + "RotateRight\nwait 0.5\nshow\nclick " + Carousel + "Select\nwait 3\nshow\nclick " + Carousel + "Select\n" +
            "wait 5.8\nkey LeftArrow\nwait 4.6\nkey RightArrow\nwait 1.3\nkey RightArrow\nwait 0.5\nshow\nwait 3\nshow\n" +
            "key Return\nwait 3\nclick Scene/Pages/MapPage/Stars/Star1/StarButton(Clone)\nwait 1.5\nshow\n",
            out string folder, "--quickplay", "--cheats");
        string[] shows = output.Split("> show");
        Assert.Contains(Carousel + "FoodToken(Clone)[1] = Donut", shows[1]);
        Assert.Contains(Plate + "PlateSlot(Clone)[0] (lit)", shows[1]);
        Assert.Contains("FoodName = \"Food/Donut\"", shows[1]);
        // The first Select plates the donut as a wrong pick, counts one incorrect and lights the
        // next plate slot.
        Assert.Contains("shields: 0", shows[2]);
        Assert.Contains("TotalIncorrect = \"1\"", shows[2]);
        Assert.Contains("ObjectiveText = \"Objective/Lunch\"", shows[2]);
        Assert.Contains(Plate + "PlateSlot(Clone)[0]/FoodToken(Clone)(Clone) = Donut (incorrect)", shows[2]);
        Assert.Contains(Plate + "PlateSlot(Clone)[1] (lit)", shows[2]);
        // This show is taken in the runner after the arrow keys, with one shield and two coins so
        // far.
        Assert.Contains("pages: HudPage > RunnerPage", shows[3]);
        Assert.Contains("shields: 1", shows[3]);
        Assert.Contains("TotalCoins = \"2\"", shows[3]);
        Assert.Contains("Progress/Ship at x 296", shows[3]);
        Assert.Contains("ResultText = \"Campaign/Success\"", shows[4]);
        Assert.Contains("SeedsCollectedValue = \"2\"", shows[4]);
        Assert.Contains("CoinsCollectedValue = \"2\"", shows[4]);
        Assert.Contains("RunnerSummary3dPage/PlanetSuccess", shows[4]);
        Assert.Contains("pages: HudPage > MapPage > Map3dPage", shows[5]);
        // Back on the map, the finished mission's button no longer has its Attention child.
        Assert.DoesNotContain("MissionButton(Clone)[1]/Attention", shows[5]);
        // Only the first file in Analytics is read, and it must hold both the free-choice and the
        // runner results.
        string log = File.ReadAllText(Directory.GetFiles(Path.Combine(folder, "Analytics"))[0]);
        Assert.Contains("FreeChoice.TotalCorrect=1", log);
        Assert.Contains("Runner.Success=True", log);
    }
}

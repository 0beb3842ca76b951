/*
 * Plays the quick-sort mission through scripted input and checks the text printed at each show.
 * The first run picks all three pairs before the clock ends. The second run picks nothing and lets
 * the time run out.
 */
using Xunit;

public class AssessmentTests
{
    /// <summary>
    /// Opens star 1, presses U, then selects the third mission button (index 2) and starts it from
    /// its callout. Each run appends its own steps after this.
    /// </summary>
    private const string Start = "click Scene/Pages/MapPage/Stars/Star1/StarButton(Clone)\nwait 1.5\nkey U\nclick Scene/Pages/MapPage/Missions/MissionButton(Clone)[2]\nwait 0.5\nclick Scene/Pages/MapPage/Missions/MissionButton(Clone)[2]/Callout/Start\n";
    private const string Food = "Scene/Pages/NutrientsPage/Nutrients ";

    [Fact]
    public void QuickSortCountsThePicksThenEndsWhenThePairsOrTheTimeRunOut()
    {
        // The placement is random (seeded): the side clicked is the one the show before names the correct food.
        string[] shows = Play.Run(Start + "wait 2\nshow\nwait 2.5\nshow\nclick " + Food + "Left/FoodButton/Food\nwait 1\nshow\nclick " + Food + "Left/FoodButton/Food\nwait 1\nshow\nclick " + Food + "Right/FoodButton/Food\nwait 1\nshow\nwait 2\nshow\nclick Scene/Pages/QuickSortSummaryPage/Continue\nwait 3\nshow\n", "--cheats", "--quickplay").Split("> show");
        // Splitting on the show marker puts the text before the first show at index 0, so shows[n]
        // holds the nth show. Two seconds in, the countdown popup is up and the 20-second clock
        // has not moved.
        Assert.Contains("pages: HudPage > NutrientsPage > QuickSort3dPage", shows[1]);
        Assert.Contains("popup  Scene/Pages/HudPage/TimerPopups/Popup(Clone) = Countdown3", shows[1]);
        Assert.Contains("TimeRemaining = \"20.00\"", shows[1]);
        Assert.Contains("ObjectiveText = \"Objective/LessSugar\"", shows[2]);
        Assert.Contains("Left/FoodInfo/FoodName = \"Food/Apple\"", shows[2]);
        Assert.Contains("Left/FoodInfo/FoodName = \"Food/Milk\"", shows[3]);
        Assert.Contains("TotalCorrect = \"1\"", shows[3]);
        // There are three pairs in all: two remain after the first pick, and three picks empty the
        // menu.
        Assert.Contains("PairsRemaining = \"2\"", shows[3]);
        Assert.Contains("Right/FoodInfo/FoodName = \"Food/Broccoli\"", shows[4]);
        // No pair follows the last one while the outro waits.
        Assert.Contains("Right/FoodInfo/FoodName = \"Food/Broccoli\"", shows[5]);
        Assert.Contains("pages: HudPage > NutrientsPage > QuickSortSummaryPage > QuickSortSummary3dPage", shows[6]);
        Assert.Contains("QuickSortSummaryPage/TotalCorrect = \"3\"", shows[6]);
        Assert.Contains("QuickSortSummaryPage/MenuItemsRemaining = \"0\"", shows[6]);
        Assert.DoesNotContain("sounds: TimesUp", shows[6]);
        Assert.Contains("pages: HudPage > MapPage > Map3dPage", shows[7]);

        // With no picks, only half a second of the 20 has gone five seconds in. Twenty seconds
        // later the clock reads zero with the times-up sound, and the summary still counts all
        // three items.
        shows = Play.Run(Start + "wait 5\nshow\nwait 20\nshow\nwait 3\nshow\n", "--cheats", "--quickplay").Split("> show");
        Assert.Contains("TimeRemaining = \"19.50\"", shows[1]);
        Assert.Contains("sounds: TimesUp", shows[2]);
        Assert.Contains("TimeRemaining = \"0.00\"", shows[2]);
        Assert.Contains("QuickSortSummaryPage/TotalCorrect = \"0\"", shows[3]);
        Assert.Contains("QuickSortSummaryPage/MenuItemsRemaining = \"3\"", shows[3]);
    }
}

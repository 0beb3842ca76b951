/*
 * Plays the forced-choice mission of star 1 with scripted clicks and key presses. At each show it
 * checks the fitness level, its meter, the alien's animation and the foods shown, through the
 * summary and back to the map.
 */
using Xunit;

public class ForcedChoiceTests
{
    private const string Food = "Scene/Pages/NutrientsPage/Nutrients ";

    [Fact]
    public void PicksMoveTheFitnessLevelAndTheAlienUntilTheSummary()
    {
        // The placement is random (seeded): each show names the foods on each side before a click.
        string[] shows = Play.Run("click Scene/Pages/MapPage/Stars/Star1/StarButton(Clone)\nwait 1.5\nkey U\nclick Scene/Pages/MapPage/Missions/MissionButton(Clone)[3]\nwait 0.5\nclick Scene/Pages/MapPage/Missions/MissionButton(Clone)[3]/Callout/Start\nwait 2\nshow\n"
            + "click " + Food + "Left/FoodButton/Food\nwait 0.5\nshow\nwait 1\nshow\nwait 1.5\nshow\nclick " + Food + "Right/FoodButton/Food\nwait 3\nshow\nkey W\nshow\nclick " + Food + "Right/FoodButton/Food\nwait 3\nclick " + Food + "Left/FoodButton/Food\nwait 3\nshow\nclick Scene/Pages/ForcedChoiceSummaryPage/Continue\nwait 3\nshow\n", "--cheats", "--quickplay").Split("> show");
        Assert.Contains("pages: HudPage > NutrientsPage > ForcedChoice3dPage", shows[1]);
        Assert.Contains("fitness level: 0", shows[1]);
        Assert.Contains("Level0 = \"0\" (lit)", shows[1]);
        Assert.Contains("FitnessMeter = 0.00", shows[1]);
        Assert.Contains("Alien = Idle0", shows[1]);
        Assert.Contains("Left/FoodInfo/FoodName = \"Food/Chicken\"", shows[1]);
        // The right pick plays the alien's Eat at once and LevelUp a second later. Three seconds
        // after the click the level is 1, the meter reads 0.20 and the next pair is shown.
        Assert.Contains("Alien = Eat", shows[2]);
        Assert.Contains("Alien = LevelUp", shows[3]);
        Assert.Contains("Level1 = \"1\" (lit)", shows[4]);
        Assert.Contains("FitnessMeter = 0.20", shows[4]);
        Assert.Contains("Alien = Idle1", shows[4]);
        Assert.Contains("Right/FoodInfo/FoodName = \"Food/Soda\"", shows[4]);
        // Picking the soda drops the level back to 0 and counts one incorrect.
        Assert.Contains("fitness level: 0", shows[5]);
        Assert.Contains("Level0 = \"0\" (lit)", shows[5]);
        Assert.Contains("TotalIncorrect = \"1\"", shows[5]);
        Assert.Contains("Right/FoodInfo/FoodName = \"Food/Broccoli\"", shows[5]);
        Assert.Contains("fitness level: 5", shows[6]);
        Assert.Contains("pages: HudPage > NutrientsPage > ForcedChoiceSummaryPage > ForcedChoiceSummary3dPage", shows[7]);
        // W, a right pick (6), then a wrong one lands the level on exactly 5.
        Assert.Contains("fitness level: 5", shows[7]);
        // There are four picks in all, two right and two wrong, and the summary alien idles at the
        // final level.
        Assert.Contains("ForcedChoiceSummaryPage/TotalCorrect = \"2\"", shows[7]);
        Assert.Contains("ForcedChoiceSummaryPage/TotalIncorrect = \"2\"", shows[7]);
        Assert.Contains("ForcedChoiceSummary3dPage/Alien = Idle5", shows[7]);
        Assert.Contains("pages: HudPage > MapPage > Map3dPage", shows[8]);
    }
}

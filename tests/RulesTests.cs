/*
 * Builds game objects directly and tests them: food data read from an inline XML file, serving
 * order and randomizing of menus, mission unlocking under a star, an object pool, level timing and
 * pausing through Core, the runner set's distance clamp, and the food carousel and plate layouts.
 * The U helpers create and destroy objects and write the shared XML file. Test parallelization is
 * switched off for the whole assembly, since these tests change the static Time.timeScale and the
 * current culture and rewrite one file path.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds objects in the static engine stand-in; each test destroys what it built.
static class U
{
    /// <summary>
    /// worldPositionStays is false, so the local position, rotation and scale are kept as set
    /// instead of being adjusted to the parent.
    /// </summary>
    public static GameObject Go(string name, Transform parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, params Type[] components) where T : Component
    {
        return Go(name, parent, components).AddComponent<T>();
    }

    /// <summary>
    /// A component stands for its whole GameObject, so killing a root removes everything built
    /// under it.
    /// </summary>
    public static void Kill(params UnityEngine.Object[] all)
    {
        foreach (UnityEngine.Object o in all)
            UnityEngine.Object.DestroyImmediate(o is Component c ? c.gameObject : o);
    }

    /// <summary>
    /// Passes when the local position is within 0.05 of (x, y, 0), and reports the position on
    /// failure.
    /// </summary>
    public static void Near(float x, float y, Component c)
    {
        Assert.True((c.transform.localPosition - new Vector3(x, y, 0f)).magnitude < 0.05f, c.transform.localPosition.ToString());
    }

    // Menus before foods, unknown and doubled foods, nutrient flags.
    public static FoodData Data(GameObject root)
    {
        // The file is written next to the test binaries and overwritten on each call, then loaded
        // into a FoodData on root.
        string file = Path.Combine(AppContext.BaseDirectory, "RulesFoods.xml");
        // Nope names no food, the C/C pair repeats one food, and the showNutrients values cf, -
        // and a padded * exercise the flag parsing.
        File.WriteAllText(file, @"<FoodData><DailyTarget name='Kids' normalizationPercent='0.5'><Calories target='2000'/>
<Fat target='50'/><Protein target='40'/><Carbs target='250'/><Fiber target='20'/><Vitamins low='40' target='100' high='150' maximum='200'/></DailyTarget>
<DailyTarget name='default' normalizationPercent='1'><Calories target='1000'/></DailyTarget>
<FreeChoiceMenu name='Lunch' objective='Obj'><SingleItem food='A' correct='true'/><SingleItem food='Nope'/>
<SingleItem food='B' showNutrients='cf'/><SingleItem food='C' showNutrients='-'/><SingleItem food='D' showNutrients=' * '/></FreeChoiceMenu>
<QuickSortMenu name='Pairs'><PairItem foodA='A' foodB='B'/><PairItem foodCorrect='A' foodIncorrect='Nope'/>
<PairItem foodCorrect='C' foodIncorrect='C'/><PairItem foodCorrect='D' foodIncorrect='A' showNutrients='vpi'/></QuickSortMenu>
<ForcedChoiceMenu name='Alien' randomize='true'><PairItem foodCorrect='A' foodIncorrect='B'/>
<PairItem foodCorrect='C' foodIncorrect='D'/><PairItem foodCorrect='B' foodIncorrect='C'/></ForcedChoiceMenu>
<Foods><Food><Overview name='A' term='Food/A' imageName='Foods/A'/><Serving calories='500' fat='10' protein='20' carbs='100' fiber='5' vitamins='15.0'/></Food>
<Food><Overview name='B'/></Food><Food><Overview name='C'/></Food><Food><Overview name='D'/></Food></Foods></FoodData>");
        FoodData data = root.AddComponent<FoodData>();
        data.FoodDataFileName = file;
        data.Load();
        return data;
    }
}

public class RulesTests
{
    /// <summary>
    /// Writes the shown nutrients in a fixed c v p i f order and ends with /, so a run of items
    /// compares as one string.
    /// </summary>
    private static string Flags(FoodMenuItem i)
    {
        return (i.ShowCarbs ? "c" : "") + (i.ShowVitamins ? "v" : "") + (i.ShowProtein ? "p" : "") + (i.ShowFiber ? "i" : "") + (i.ShowFat ? "f" : "") + "/";
    }

    [Fact]
    public void FoodDataReadsFoodsTargetsAndMenusAndScores()
    {
        GameObject root = U.Go("Data");
        FoodData data = U.Data(root);
        data.Load();
        // An unknown target name falls back to the one named default, whose calories are 1000.
        data.SetActiveDailyTarget("unknown");
        Assert.Equal(1000f, data.ActiveDailyTarget.Calories.Target);
        // Target names are matched regardless of case, so KIDS selects Kids; menus likewise, as
        // lunch selects Lunch below.
        data.SetActiveDailyTarget("KIDS");
        // The norms divide by the maximum: vitamins low 40 and high 150 over maximum 200 give 0.2
        // and 0.75.
        Assert.Equal((0.2f, 0.75f), (data.ActiveDailyTarget.Vitamins.LowNorm, data.ActiveDailyTarget.Vitamins.HighNorm));
        // Asking for a menu as the wrong type gives null, because Lunch is a free choice menu, not
        // a quick sort one.
        Assert.Null(data.GetMenu<QuickSortMenu>("Lunch"));

        SingleMenu lunch = data.GetMenu<SingleMenu>("lunch");
        SingleMenuItem[] items = Enumerable.Range(0, 4).Select(lunch.GetMenuItem).ToArray();
        // The item naming Nope, a food missing from the file, is dropped, which leaves A B C D in
        // file order.
        Assert.Equal("A B C D", string.Join(" ", items.Select(i => i.Food.Name)));
        Assert.True(items[0].Correct && !items[1].Correct && lunch.Objective == "Obj");
        Food a = items[0].Food;
        Assert.Equal(("Food/A", "Foods/A", 500f, 15f), (a.Term, a.ImageName, a.Calories, a.Vitamins));
        // No showNutrients attribute shows all five nutrients, cf shows carbs and fat, - shows
        // none, and a padded * shows all: A cvpif, B cf, C none, D cvpif.
        Assert.Equal("cvpif/cf//cvpif/", string.Concat(items.Select(Flags)));

        // The pairs with a missing food or twice the same food are dropped; foodA/foodB still read.
        PairMenu pairs = data.GetMenu<QuickSortMenu>("Pairs");
        PairMenuItem ab = pairs.GetMenuItem(0), da = pairs.GetMenuItem(1);
        Assert.Equal(2, pairs.GetSize());
        // foodA and foodB read as the correct and incorrect food. A pair under a menu with no
        // objective reads "Objective Missing", and its showNutrients text is kept as written
        // besides being parsed.
        Assert.Equal("A B D A Objective Missing vpi/ vpi", string.Join(" ", ab.FoodCorrect.Name, ab.FoodIncorrect.Name, da.FoodCorrect.Name, da.FoodIncorrect.Name, da.Objective, Flags(da), da.ShowNutrientsFlags));

        // fat 0.4, protein 1, carbs 0.8, fiber 0.5, vitamins 0.3 against Kids.
        Assert.Equal(0.5f, data.GetEnergyScore(a), 4);
        Assert.Equal(2.6f, data.GetTotalScore(a), 4);

        // A culture with a decimal comma reads the file's decimal points the same.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // With '.' as the group separator, a culture-sensitive parse would read 0.5 as 5, so
        // matching 2.6 again shows the file is read the same under any culture. The finally block
        // restores the culture even if Load throws.
        CultureInfo.CurrentCulture = new CultureInfo("") { NumberFormat = { NumberDecimalSeparator = ",", NumberGroupSeparator = "." } };
        try { data.Load(); } finally { CultureInfo.CurrentCulture = culture; }
        data.SetActiveDailyTarget("Kids");
        Assert.Equal(2.6f, data.GetTotalScore(data.GetMenu<SingleMenu>("Lunch").GetMenuItem(0).Food), 4);
        U.Kill(root);
    }

    [Fact]
    public void MenusServeInOrderOrRandomlyAndRefill()
    {
        GameObject root = U.Go("Data");
        FoodData data = U.Data(root);
        SingleMenu lunch = data.GetMenu<FreeChoiceMenu>("Lunch");
        string served = "";
        // Seven draws from Lunch: four items in order, then a wrap to A and B, then Reset before
        // the seventh draw returns to A.
        for (int i = 0; i < 7; i++)
        {
            if (i == 6)
                lunch.Reset();
            served += lunch.GetNextMenuItem().Food.Name;
        }
        PairMenu pairs = data.GetMenu<QuickSortMenu>("Pairs");
        // The two pairs that were kept serve A, then D, then A again as the menu refills.
        for (int i = 0; i < 3; i++)
            served += pairs.GetNextMenuItem().FoodCorrect.Name;
        Assert.Equal("ABCDABAADA", served);

        // Randomized: each pair once a round, not always in file order; the correct food on either side.
        PairMenu alien = data.GetMenu<ForcedChoiceMenu>("Alien");
        string orders = "", sides = "";
        for (int round = 0; round < 8; round++)
        {
            string order = "";
            for (int i = 0; i < 3; i++)
                order += alien.GetNextMenuItem().FoodCorrect.Name;
            // Sorting each round's letters checks that each of the three pairs came exactly once
            // in that round.
            Assert.Equal("ABC", string.Concat(order.OrderBy(ch => ch)));
            orders += order;
            Food left, right;
            // RandomizePair on the A/B pair returns both foods in some order. Over eight rounds
            // the left side must show both A and B.
            alien.GetMenuItem(0).RandomizePair(out left, out right);
            Assert.Equal("AB", string.Concat((left.Name + right.Name).OrderBy(ch => ch)));
            sides += left.Name;
        }
        // ACB is the file order of the correct foods, so the eight rounds must not all repeat it.
        Assert.NotEqual(string.Concat(Enumerable.Repeat("ACB", 8)), orders);
        Assert.True(sides.Contains("A") && sides.Contains("B"));
        U.Kill(root);
    }

    [Fact]
    public void MissionsUnderAStarUnlockTheNextAndReset()
    {
        Star star = U.Add<Star>("Star");
        Mission[] m = Enumerable.Range(0, 2).Select(i => U.Add<Mission>("M" + i, star.transform)).ToArray();
        // With M0 exempt from locking, Reset leaves M0 open and locks M1.
        m[0].LockedOnReset = false;
        star.Missions = new[] { m[0], m[1] };
        star.Reset();
        Assert.True(!m[0].Locked && m[1].Locked);
        // The next mission is the following entry in the star's Missions array, and the last entry
        // has none.
        Assert.Same(m[1], m[0].GetNextMission());
        Assert.Null(m[1].GetNextMission());
        m[0].Complete();
        m[0].UnlockNextMission();
        m[1].UnlockNextMission();
        Assert.True(m[0].Completed && !m[1].Locked);
        star.Reset();
        // Reset clears completion and restores each mission's locked-on-reset state.
        Assert.True(!m[0].Completed && !m[0].Locked && m[1].Locked);
        U.Kill(star);
    }

    [Fact]
    public void PoolAllocatesReusesAndFrees()
    {
        PoolObject prefab = U.Add<PoolObject>("Item");
        Transform parent = U.Go("Parent").transform;
        Pool pool = new Pool();
        // Initializing with 2 fills the parent with two inactive copies of the prefab.
        pool.Initialize(prefab, parent, 2);
        Assert.False(parent.GetChild(1).gameObject.activeSelf);
        // A third Alloc beyond the initial two grows the pool with another active child of the
        // same parent.
        PoolObject a = pool.Alloc(), b = pool.Alloc(), c = pool.Alloc();
        Assert.True(a.transform == parent.GetChild(0) && c.transform.parent == parent && c.gameObject.activeSelf && a != c && b != c);
        b.Free();
        Assert.False(b.gameObject.activeSelf);
        Assert.Same(b, pool.Alloc());
        pool.Free(a);
        // Freeing a twice must not pool it twice: after one Alloc returns a, the next Alloc
        // returns a different object.
        pool.Free(a);
        Assert.Same(a, pool.Alloc());
        PoolObject d = pool.Alloc();
        Assert.NotSame(a, d);
        pool.FreeAll();
        Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf || c.gameObject.activeSelf || d.gameObject.activeSelf);
        Assert.Same(c, pool.Alloc());
        U.Kill(a, b, c, d, parent, prefab);
    }

    [Fact]
    public void LevelsTimeRunsPauseAndEndThroughTheMinigame()
    {
        GameObject root = U.Go("Game");
        Core core = root.AddComponent<Core>();
        // Core is disabled, so Unity calls none of its per-frame methods, and levels move only
        // through StartLevel, Paused and EndLevel.
        core.enabled = false;
        Level l1 = U.Add<Level>("L1", root.transform), l2 = U.Add<Level>("L2", root.transform);
        Stage stage = U.Add<Stage>("Stage", l2.transform);
        string log = "";
        foreach (Level l in new[] { l1, l2 })
        {
            l.gameObject.SetActive(false);
            l.LogAnalytics = false;
            l.LevelStarted += x => log += "+" + x.name;
            l.LevelEnded += x => log += "-" + x.name + x.Running;
        }
        stage.StageEnded += s => log += "-stage";
        core.PauseStateChanged += g => log += " paused" + g.Paused;

        core.StartLevel(l1);
        Engine.Run(0.5f);
        Assert.Equal(0.5f, l1.ElapsedTime, 2);
        // Pausing sets Time.timeScale to 0. The test then forces the scale back to 1 and pauses
        // again, and the elapsed time still holds at 0.5, so the level clock stops on the pause
        // flag and not only through the scale. The repeated pause also logs no second event.
        core.Paused = true;
        Assert.Equal(0f, Time.timeScale);
        Time.timeScale = 1f;
        core.Paused = true;
        Engine.Run(0.5f);
        Assert.Equal(0.5f, l1.ElapsedTime, 2);
        core.Paused = false;
        Assert.Equal(1f, Time.timeScale);

        // Starting L2 ends L1, which is already not running when LevelEnded fires (-L1False), and
        // resets its elapsed time to 0.
        core.StartLevel(l2);
        Assert.True(!l1.Running && l1.ElapsedTime == 0f && l2.Running && core.CurrentLevel == l2);
        l2.CurrentStage = stage;
        // Ending runs the stage's end before the level's, deactivates the stage and clears
        // CurrentStage. The second EndLevel, with no current level, logs nothing more.
        core.EndLevel();
        core.EndLevel();
        Assert.True(!l2.Running && !stage.gameObject.activeSelf && core.CurrentLevel == null && l2.CurrentStage == null);
        Assert.Equal("+L1 pausedTrue pausedFalse-L1False+L2-stage-L2False", log);
        U.Kill(root);
    }

    [Fact]
    public void RunnerSetClampsTheDistanceAndResets()
    {
        RunnerSet set = U.Add<RunnerSet>("Set");
        set.TotalDistance = 500f;
        set.LeftLane = U.Go("Left", set.transform).transform;
        set.CenterLane = U.Go("Center", set.transform).transform;
        set.RightLane = U.Go("Right", set.transform).transform;
        set.LeftLane.localPosition = new Vector3(-3f, 1f, 0f);
        GameObject[] items = { U.Go("Asteroid", set.LeftLane, typeof(Asteroid)), U.Go("Coin", set.CenterLane, typeof(Coin)),
            U.Go("Seed", set.RightLane, typeof(Seed)), U.Go("Spare", set.RightLane, typeof(Coin)) };
        items[3].SetActive(false);
        // One frame runs while Spare is inactive, and Spare is the only item that Reset leaves
        // inactive afterwards ("1110").
        Engine.Frame();

        // A negative distance clamps to 0 and one over TotalDistance clamps to 500. The lanes move
        // back along z by the distance and keep their x and y.
        set.DistanceTraveled = -10f;
        Assert.Equal(0f, set.RightLane.localPosition.z);
        set.DistanceTraveled = 620f;
        Assert.Equal(500f, set.DistanceTraveled);
        Assert.Equal(new Vector3(-3f, 1f, -500f), set.LeftLane.localPosition);

        foreach (GameObject item in items)
            item.SetActive(false);
        set.Reset();
        Assert.Equal((0f, new Vector3(-3f, 1f, 0f)), (set.DistanceTraveled, set.LeftLane.localPosition));
        Assert.Equal("1110", string.Concat(items.Select(i => i.activeSelf ? 1 : 0)));
        U.Kill(set);
    }

    [Fact]
    public void CarouselAndPlateKeepTheirIndexAndRotation()
    {
        GameObject root = U.Go("Hud");
        SingleMenu lunch = U.Data(root).GetMenu<FreeChoiceMenu>("Lunch");
        GameObject prefabs = U.Go("Prefabs");
        prefabs.SetActive(false);
        FoodToken token = U.Add<FoodToken>("Token", prefabs.transform, typeof(Image));
        token.FoodImage = token.GetComponent<Image>();
        token.CorrectImage = U.Add<Image>("Correct", token.transform);
        token.IncorrectImage = U.Add<Image>("Incorrect", token.transform);

        FoodCarousel carousel = U.Add<FoodCarousel>("Carousel", root.transform);
        carousel.RotateLeft = U.Add<ScrollButton>("Left", carousel.transform, typeof(Image));
        carousel.Select = U.Add<Button>("Select", carousel.transform, typeof(Image));
        carousel.RotateRight = U.Add<ScrollButton>("Right", carousel.transform, typeof(Image));
        carousel.FoodTokenPrefab = token.gameObject;
        carousel.RotationSpeed = 0.4f;
        int changes = 0;
        carousel.onFocusChanged.AddListener(() => changes++);
        // SetMenu adds one token per item after the three buttons, so children 3 to 6 are the
        // tokens for A to D.
        carousel.SetMenu(lunch);
        Transform[] tokens = Enumerable.Range(3, 4).Select(carousel.transform.GetChild).ToArray();
        Func<string> focus = () => carousel.GetFocusedItem().MenuItem.Food.Name;
        Assert.Equal("A", focus());
        // The focused token sits at (0,-400) and the others lie round a circle of radius 400, for
        // example B at (400,0). The focused token is scaled 1.5 and C, opposite it, 0.5.
        U.Near(400f, 0f, tokens[1]);
        Assert.Equal((1.5f, 0.5f), (tokens[0].localScale.x, tokens[2].localScale.x));

        Engine.Frame();
        carousel.RotateToLeft();
        carousel.RotateToRight();
        // Of the two calls made together, only one step happens. At 0.2 s the rotation is midway
        // and focus still reads A; by 0.45 s it is D, with a single change event and D at
        // (0,-400).
        Engine.Run(0.2f);
        Assert.True(focus() == "A" && carousel.IsRotating);
        U.Near(-243.5f, -317.3f, tokens[3]);
        Engine.Run(0.25f);
        Assert.Equal(("D", 1, false), (focus(), changes, carousel.IsRotating));
        U.Near(0f, -400f, tokens[3]);

        // A rotation cut off by deactivation: SetMenu still lays the new tokens out at index 0.
        carousel.RotateToRight();
        Engine.Run(0.1f);
        carousel.gameObject.SetActive(false);
        carousel.gameObject.SetActive(true);
        carousel.SetMenu(lunch);
        Engine.Frame();
        // SetMenu replaces the old tokens instead of adding to them, so there are still seven
        // children, and child 3, the new A token, sits focused at (0,-400).
        Assert.Equal((7, "A"), (carousel.transform.childCount, focus()));
        U.Near(0f, -400f, carousel.transform.GetChild(3));

        // A rotation still running when SetMenu comes: it stops, and the new menu keeps index 0.
        carousel.RotateToRight();
        Engine.Run(0.1f);
        carousel.SetMenu(lunch);
        Engine.Run(0.5f);
        // changes stays at 1, so a rotation stopped by SetMenu raises no focus change.
        Assert.Equal(("A", 1), (focus(), changes));
        U.Near(0f, -400f, carousel.transform.GetChild(3));

        FoodPlate plate = U.Add<FoodPlate>("Plate", root.transform);
        FoodPlateSlot slot = U.Add<FoodPlateSlot>("Slot", prefabs.transform, typeof(Image));
        slot.Background = slot.GetComponent<Image>();
        slot.Foreground = U.Add<Image>("Foreground", slot.transform);
        slot.FocusForegroundColor = Color.red;
        plate.PlateSlotPrefab = slot.gameObject;
        plate.NumPlateSlots = 4;
        Func<string> focused = () => string.Concat(Enumerable.Range(0, plate.NumPlateSlots).Where(i => plate.GetPlateSlot(i).Foreground.color == Color.red));
        // Setting NumPlateSlots builds the slots, and slot 0 starts focused, which is marked by
        // the red foreground.
        Assert.Equal("0", focused());
        U.Near(0f, -100f, plate.GetPlateSlot(1));
        // Focus moves only when a rotation ends: it is still 0 at 0.1 s and 1 by 0.3 s, when slot
        // 1 has turned to (-100,0).
        plate.RotateTo(1, 0.2f);
        Engine.Run(0.1f);
        Assert.Equal("0", focused());
        Engine.Run(0.2f);
        Assert.Equal("1", focused());
        U.Near(-100f, 0f, plate.GetPlateSlot(1));
        plate.RotateTo(2, 0.2f);
        Engine.Run(0.1f);
        // A new RotateTo while one is running takes over, so the plate ends on slot 3.
        plate.RotateTo(3, 0.2f);
        Engine.Run(0.3f);
        Assert.Equal("3", focused());
        U.Near(-100f, 0f, plate.GetPlateSlot(3));
        plate.gameObject.SetActive(false);
        // RotateTo on an inactive plate has no effect: after reactivation the focus stays on 3.
        plate.RotateTo(0, 0.2f);
        plate.gameObject.SetActive(true);
        Engine.Run(0.3f);
        Assert.Equal("3", focused());
        // Rebuilding with two slots puts the focus back on slot 0.
        plate.NumPlateSlots = 2;
        Assert.Equal("0", focused());
        U.Kill(root, prefabs);
    }
}

// The scene that the start builds in code, as a Unity scene would hold it: the objects, the children
// that the code looks up by name, the animator states and the field values that the game's code reads.
// No decoration; missing art (sprites, textures, clips, the cutscene movie) is a blank placeholder.
// Everything is built under an inactive root that the start activates last, as a scene load does.
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// The settings a scene would hold in its inspector, set from the command line.
    /// </summary>
    public class Options
    {
        /// <summary>
        /// These are set by --quickplay, --cheats and --debugging, and Build copies them onto Core.
        /// </summary>
        public bool QuickPlay;
        public bool Cheats;
        public bool Debugging;
        /// <summary>
        /// This is handed to KinectSensor.RecordingFile by Build; it stays null when --kinect is
        /// not given.
        /// </summary>
        public string KinectRecording;
        /// <summary>
        /// This is the folder given to Analytics; it is "Analytics" unless --analytics overrides
        /// it.
        /// </summary>
        public string AnalyticsFolder = "Analytics";
    }

    /// <summary>
    /// This is the inactive parent of every template made by Prefab. Build sets it before building
    /// anything else, and later helpers read it, so Prefab works only during a Build.
    /// </summary>
    private static Transform s_Prefabs;

    public static GameObject Build(Options options)
    {
        // The recording path is set before any object exists, so it is already in place when the
        // sensor's components are added.
        Windows.Kinect.KinectSensor.RecordingFile = options.KinectRecording;

        GameObject root = new GameObject("Scene");
        // The root is made inactive before anything is added under it, so no component on the
        // half-built scene wakes up. Program activates the root once Build returns.
        root.SetActive(false);
        // The Prefabs holder is inactive, so templates kept under it never run themselves.
        s_Prefabs = Obj("Prefabs", root.transform, false).transform;

        // Core and the services it stands on.
        GameObject coreObject = Obj("Core", root.transform);
        Core core = coreObject.AddComponent<Core>();
        core.EnableQuickPlay = options.QuickPlay;
        core.EnableCheats = options.Cheats;
        core.EnableDebugging = options.Debugging;
        // The runner ends before the null RealSense's missing face brings up the warning page.
        core.FaceWarningTimeout = 30f;
        // The hand warning waits as long as the face warning.
        core.HandWarningTimeout = 30f;
        core.FoodData = coreObject.AddComponent<FoodData>();
        // FoodData.xml is looked for next to the executable, not in the working directory.
        core.FoodData.FoodDataFileName = Path.Combine(System.AppContext.BaseDirectory, "FoodData.xml");
        coreObject.AddComponent<Analytics>().DataFolder = options.AnalyticsFolder;
        coreObject.AddComponent<AudioManager>();
        coreObject.AddComponent<CylavelRealSense>();
        coreObject.AddComponent<CylavelKinect2>();
        // The skeleton is shown only with --debugging.
        coreObject.AddComponent<CylavelKinect2Debug>().ShowSkeleton = options.Debugging;

        GameObject eventSystem = Obj("EventSystem", root.transform);
        eventSystem.AddComponent<EventSystem>();
        // The game's input module sits on the same object as the EventSystem.
        eventSystem.AddComponent<CylavelKinect2InputModule>();

        GameObject cameraObject = Obj("Main Camera", root.transform);
        // The MainCamera tag lets Camera.main find this camera.
        cameraObject.tag = "MainCamera";
        core.GameCamera = cameraObject.AddComponent<Camera>();
        core.GalaxyFX = Obj("GalaxyFX", root.transform);

        // PageSet must be on Core before BuildLevels runs, because BuildLevels looks up the map
        // page's Stars and the dialogue page through core.PageSet.
        core.PageSet = BuildPages(root.transform, core);
        BuildLevels(root.transform, core);
        return root;
    }

    //---------------------------------------------------------------------------------------------
    private static PageSet BuildPages(Transform root, Core core)
    {
        // Every page is a child of this object and is named after its type.
        PageSet pageSet = Obj("Pages", root).AddComponent<PageSet>();
        Transform pages = pageSet.transform;

        // HUD: the parts of each mode.
        HudPage hud = Page<HudPage>(pages, true);
        // Each HUD part is a group object placed in screen pixels from the page centre. The part
        // lists further down decide which groups each mode shows.
        Transform objective = Obj("Objective", hud.transform, true, 0, 480).transform;
        hud.ObjectiveText = Label(objective, "ObjectiveText");
        Transform totals = Obj("Totals", hud.transform, true, 800, 480).transform;
        hud.TotalCorrect = Label(totals, "TotalCorrect", "0");
        hud.TotalIncorrect = Label(totals, "TotalIncorrect", "0");
        Transform pairs = Obj("Pairs", hud.transform, true, -800, 480).transform;
        hud.PairsRemaining = Label(pairs, "PairsRemaining");
        Transform time = Obj("Time", hud.transform, true, -600, 480).transform;
        hud.TimeRemaining = Label(time, "TimeRemaining");
        // The highlight is not one of the modes' parts: the outro lights it over the map's HUD.
        hud.TimeHighlight = Obj("TimeHighlight", hud.transform, false, -600, 480);
        // Seeds and coins sit at 800, 400, just below the totals.
        Transform collected = Obj("Collected", hud.transform, true, 800, 400).transform;
        hud.TotalSeeds = Label(collected, "TotalSeeds", "0");
        hud.TotalCoins = Label(collected, "TotalCoins", "0");
        Transform progress = Obj("Progress", hud.transform, true, 0, 400).transform;
        hud.ShipStartMark = Obj("ShipStartMark", progress, true, -400, 0).transform;
        hud.ShipEndMark = Obj("ShipEndMark", progress, true, 400, 0).transform;
        // The ship starts at the start mark's x of -400 and can travel toward the end mark at 400
        // on the same parent.
        hud.Ship = Obj("Ship", progress, true, -400, 0).transform;
        Transform meters = Obj("Meters", hud.transform, true, -850, -200).transform;
        // These meters belong to Core but live on the HUD, in one column on the left.
        core.CarbsMeter = Meter(meters, "Carbs");
        core.VitaminsMeter = Meter(meters, "Vitamins");
        core.ProteinMeter = Meter(meters, "Protein");
        core.FiberMeter = Meter(meters, "Fiber");
        core.FatMeter = Meter(meters, "Fat");
        Transform fitness = Obj("Fitness", hud.transform, true, 850, -200).transform;
        // The fitness meter is 40 by 500 on the right. Its six level labels show 0 to 5, and its
        // enabled and disabled colours are green and white.
        core.FitnessMeter = Size(Obj("FitnessMeter", fitness), 40, 500).AddComponent<FitnessMeter>();
        core.FitnessMeter.Indicator = Obj("Indicator", core.FitnessMeter.transform).transform;
        core.FitnessMeter.EnabledColor = Color.green;
        core.FitnessMeter.DisabledColor = Color.white;
        core.FitnessMeter.Level0 = Label(fitness, "Level0", "0");
        core.FitnessMeter.Level1 = Label(fitness, "Level1", "1");
        core.FitnessMeter.Level2 = Label(fitness, "Level2", "2");
        core.FitnessMeter.Level3 = Label(fitness, "Level3", "3");
        core.FitnessMeter.Level4 = Label(fitness, "Level4", "4");
        core.FitnessMeter.Level5 = Label(fitness, "Level5", "5");
        // Timer popups are copied from a Popup template kept under Prefabs.
        hud.TimerPopupManager = Obj("TimerPopups", hud.transform, true, 0, 200).AddComponent<PopupManager>();
        hud.TimerPopupManager.PopupPrefab = Prefab("Popup").AddComponent<PopupSprite>();
        ((PopupSprite)hud.TimerPopupManager.PopupPrefab).Image = hud.TimerPopupManager.PopupPrefab.gameObject.AddComponent<Image>();
        // The two marks give points on the HUD for quick sort at y -300 and for forced choice at y
        // 100.
        hud.EatFoodQuickSortMark = Obj("EatFoodQuickSortMark", hud.transform, true, 0, -300).transform;
        hud.EatFoodForcedChoiceMark = Obj("EatFoodForcedChoiceMark", hud.transform, true, 0, 100).transform;

        // The carousel and the plate of the free choice.
        Transform carouselPart = Obj("FreeChoice", hud.transform, true, 0, -300).transform;
        // The carousel and its buttons sit in the FreeChoice group, so they show only in free
        // choice.
        FoodCarousel carousel = hud.FoodCarousel = Obj("FoodCarousel", carouselPart).AddComponent<FoodCarousel>();
        // The rotate buttons are ScrollButtons, 500 to either side; Select is a plain Button in
        // the middle.
        carousel.RotateLeft = Btn<ScrollButton>(carousel.transform, "RotateLeft", -500, 0);
        carousel.Select = Btn<Button>(carousel.transform, "Select", 0, 0);
        carousel.RotateRight = Btn<ScrollButton>(carousel.transform, "RotateRight", 500, 0);
        // Each token template has its food image on itself, plus Correct and Incorrect children.
        // Show prints "(correct)" or "(incorrect)" according to which child is active.
        GameObject tokenPrefab = carousel.FoodTokenPrefab = Prefab("FoodToken");
        FoodToken token = tokenPrefab.AddComponent<FoodToken>();
        token.FoodImage = tokenPrefab.AddComponent<Image>();
        token.CorrectImage = Obj("Correct", tokenPrefab.transform).AddComponent<Image>();
        token.IncorrectImage = Obj("Incorrect", tokenPrefab.transform).AddComponent<Image>();
        // The plate's focused slot sits 100 left of it: clear of RotateRight, which a hand must reach.
        hud.FoodPlate = Obj("FoodPlate", carouselPart, true, 800, 0).AddComponent<FoodPlate>();
        // The slot's focus colour is green, which is the colour show prints as "(lit)" for a plate
        // slot.
        GameObject slotPrefab = hud.FoodPlate.PlateSlotPrefab = Prefab("PlateSlot");
        FoodPlateSlot slot = slotPrefab.AddComponent<FoodPlateSlot>();
        slot.Background = slotPrefab.AddComponent<Image>();
        slot.Foreground = Obj("Foreground", slotPrefab.transform).AddComponent<Image>();
        slot.FocusBackgroundColor = Color.green;

        // The map mode gets an empty list of parts rather than null.
        hud.MapParts = new Transform[0];
        // A group can be in several modes: objective, totals and meters are in free choice, quick
        // sort and forced choice alike.
        hud.FreeChoiceParts = new[] { objective, totals, meters, carouselPart };
        hud.QuickSortParts = new[] { objective, totals, pairs, time, meters };
        hud.RunnerParts = new[] { progress, collected };
        hud.ForcedChoiceParts = new[] { objective, totals, meters, fitness };

        // The star map.
        MapPage map = Page<MapPage>(pages, true);
        // The map page gets the star open and close states.
        StarAnimator(map.gameObject);
        // The label's text is the term string "Map/Instructions"; Label also adds a Localize
        // component.
        map.Instructions = Label(map.transform, "Instructions", "Map/Instructions");
        map.BackButton = Btn<Button>(map.transform, "Back", -850, 450);
        // Missions and Stars start empty. Stars later receives one object per star from
        // BuildLevels.
        Obj("Missions", map.transform);
        Obj("Stars", map.transform);
        // All four corner slots share one template, and so do the four mission-button slots.
        map.StarButtonTlPrefab = map.StarButtonTrPrefab = map.StarButtonBlPrefab = map.StarButtonBrPrefab = StarButtonPrefab();
        map.MissionButtonTlPrefab = map.MissionButtonTrPrefab = map.MissionButtonBlPrefab = map.MissionButtonBrPrefab = MissionButtonPrefab();
        // The 3D map page gets only the star animator.
        StarAnimator(Page<Map3dPage>(pages, true).gameObject);

        // Login.
        ExperimentLoginPage experimentLogin = Page<ExperimentLoginPage>(pages);
        // The experiment login has a name field and one button for each day.
        experimentLogin.UserName = Input(experimentLogin.transform, "UserName", 0, 100);
        experimentLogin.PlayDay1 = Btn<Button>(experimentLogin.transform, "PlayDay1", -200, -100);
        experimentLogin.PlayDay2 = Btn<Button>(experimentLogin.transform, "PlayDay2", 200, -100);

        LoginPage login = Page<LoginPage>(pages);
        login.UserNameRegistration = Input(login.transform, "UserNameRegistration", 0, 100);
        login.SubmitRegistration = Btn<Button>(login.transform, "SubmitRegistration", 0, -100);
        login.UserNameConfirmation = Label(login.transform, "UserNameConfirmation");
        // The flow is: WaitForFace, then FaceFound on the FaceFound trigger. From there NewUser
        // leads to registration and ExistingUser goes straight to confirmation, and
        // RegistrationComplete also leads to confirmation. Confirmation is given a length of 2 and
        // moves to Confirmed with no trigger.
        Animator loginAnimator = login.gameObject.AddComponent<Animator>();
        loginAnimator.AddState("LoginPage_WaitForFace", 0f, new LoginPage_WaitForFace());
        loginAnimator.AddState("FaceFound");
        loginAnimator.AddState("LoginPage_WaitForRegistration", 0f, new LoginPage_WaitForRegistration());
        loginAnimator.AddState("LoginPage_WaitForConfirmation", 2f, new LoginPage_WaitForConfirmation());
        loginAnimator.AddState("Confirmed");
        loginAnimator.AddTransition("LoginPage_WaitForFace", "FaceFound", "FaceFound");
        loginAnimator.AddTransition("FaceFound", "LoginPage_WaitForRegistration", "NewUser");
        loginAnimator.AddTransition("FaceFound", "LoginPage_WaitForConfirmation", "ExistingUser");
        loginAnimator.AddTransition("LoginPage_WaitForRegistration", "LoginPage_WaitForConfirmation", "RegistrationComplete");
        loginAnimator.AddTransition("LoginPage_WaitForConfirmation", "Confirmed", null);

        // Dialogue: Next goes through the animator's states back to DialoguePage_Idle.
        DialoguePage dialogue = Page<DialoguePage>(pages);
        // Next sits at the bottom right, the same spot as every Continue button.
        dialogue.NextButton = Btn<Button>(dialogue.transform, "Next", 700, -450);
        // The left and right panels sit at x -500 and 500.
        dialogue.LeftPanel = Panel(dialogue.transform, "LeftPanel", -500);
        dialogue.RightPanel = Panel(dialogue.transform, "RightPanel", 500);
        // Both portraits come from Resources under "Blank/".
        dialogue.DocBohdieImage = Blank("DocBohdie");
        dialogue.DirectorScarlettImage = Blank("DirectorScarlett");
        Animator dialogueAnimator = dialogue.gameObject.AddComponent<Animator>();
        // Only the open panel is up: both are closed at idle (after DialoguePage_Idle set the next line).
        dialogueAnimator.AddState("DialoguePage_Idle", 0f, new DialoguePage_Idle(), new PanelsOpen(dialogue, false, false));
        // Each open state shows its own panel and hides the other, because PanelsOpen sets both.
        dialogueAnimator.AddState("LeftPanelOpen", 0f, new PanelsOpen(dialogue, true, false));
        dialogueAnimator.AddState("RightPanelOpen", 0f, new PanelsOpen(dialogue, false, true));
        // Every open state can be reached only from idle and returns to it, so at most one panel
        // is open at a time.
        dialogueAnimator.AddTransition("DialoguePage_Idle", "LeftPanelOpen", "OpenLeftPanel");
        dialogueAnimator.AddTransition("DialoguePage_Idle", "RightPanelOpen", "OpenRightPanel");
        dialogueAnimator.AddTransition("LeftPanelOpen", "DialoguePage_Idle", "CloseLeftPanel");
        dialogueAnimator.AddTransition("RightPanelOpen", "DialoguePage_Idle", "CloseRightPanel");

        // Pause, help and the pages that only a scene's wiring pushes.
        PausePage pause = Page<PausePage>(pages);
        // The four pause buttons are stacked down the middle, 100 apart.
        pause.Resume = Btn<Button>(pause.transform, "Resume", 0, 150);
        pause.Help = Btn<Button>(pause.transform, "Help", 0, 50);
        pause.QuitLevel = Btn<Button>(pause.transform, "QuitLevel", 0, -50);
        pause.ExitGame = Btn<Button>(pause.transform, "ExitGame", 0, -150);

        HelpPage help = Page<HelpPage>(pages);
        // The help tabs are Text objects handed over as GameObjects. Each text is its term, and
        // the four buttons sit in a row above them.
        help.OverviewTab = Label(help.transform, "OverviewTab", "Help/Overview").gameObject;
        help.BamTab = Label(help.transform, "BamTab", "Help/Bam").gameObject;
        help.EatingTab = Label(help.transform, "EatingTab", "Help/Eating").gameObject;
        help.SeedingTab = Label(help.transform, "SeedingTab", "Help/Seeding").gameObject;
        help.Back = Btn<Button>(help.transform, "Back", -850, 450);
        help.OverviewButton = Btn<Button>(help.transform, "OverviewButton", -300, 350);
        help.BamButton = Btn<Button>(help.transform, "BamButton", -100, 350);
        help.EatingButton = Btn<Button>(help.transform, "EatingButton", 100, 350);
        help.SeedingButton = Btn<Button>(help.transform, "SeedingButton", 300, 350);

        CreditsPage credits = Page<CreditsPage>(pages);
        credits.Back = Btn<Button>(credits.transform, "Back", -850, 450);
        // The scroll is a RectTransform, and show prints its local y as a "scroll" line.
        credits.CreditsScroll = (RectTransform)Obj("CreditsScroll", credits.transform).transform;
        Label(credits.CreditsScroll, "Text", "Credits/Text");
        // Each Clip is a 44100 Hz mono clip of the given length, here 60 seconds.
        credits.BackgroundMusic = Clip("CreditsMusic", 60f);

        PrivacyPage privacy = Page<PrivacyPage>(pages);
        Label(privacy.transform, "Text", "Privacy/Text");
        privacy.Back = Btn<Button>(privacy.transform, "Back", -850, 450);
        // The RealSense-missing page has only a text and an Exit button.
        RealsenseMissingPage realsenseMissing = Page<RealsenseMissingPage>(pages);
        Label(realsenseMissing.transform, "Text", "RealsenseMissing/Text");
        realsenseMissing.Exit = Btn<Button>(realsenseMissing.transform, "Exit", 0, -200);

        // The four recognition and warning pages share one layout from GestureImage, and each gets
        // its own half-second confirmation clip.
        GestureImage(Page<FaceRecognitionPage>(pages)).ConfirmationSound = Clip("Confirmation", 0.5f);
        GestureImage(Page<HandRecognitionPage>(pages)).ConfirmationSound = Clip("Confirmation", 0.5f);
        GestureImage(Page<FaceWarningPage>(pages)).ConfirmationSound = Clip("Confirmation", 0.5f);
        GestureImage(Page<HandWarningPage>(pages)).ConfirmationSound = Clip("Confirmation", 0.5f);

        FovWarningPage fov = Page<FovWarningPage>(pages);
        fov.Background = Obj("Background", fov.transform).AddComponent<Image>();
        fov.User = Obj("User", fov.transform).AddComponent<Image>();
        fov.WarningHighlight = Obj("WarningHighlight", fov.transform).AddComponent<Image>();
        fov.Text = Label(fov.transform, "Text");
        fov.Details = Label(fov.transform, "Details");
        fov.Debug = Label(fov.transform, "Debug");
        // All three field-of-view sprites are the same blank sprite.
        fov.UserFovOk = fov.UserFovWarning = fov.UserFovError = Blank("UserFov");
        // The direction hints are empty objects, so while active they print as mark lines.
        fov.Missing = Obj("Missing", fov.transform).transform;
        fov.MoveForward = Obj("MoveForward", fov.transform).transform;
        fov.MoveBack = Obj("MoveBack", fov.transform).transform;
        fov.MoveLeft = Obj("MoveLeft", fov.transform).transform;
        fov.MoveRight = Obj("MoveRight", fov.transform).transform;
        fov.MoveUp = Obj("MoveUp", fov.transform).transform;
        fov.MoveDown = Obj("MoveDown", fov.transform).transform;

        // Under a CursorPage, show prints each image as a cursor with its sprite and local
        // position.
        CursorPage cursor = Page<CursorPage>(pages);
        cursor.HandOpen = Blank("HandOpen");
        cursor.HandClosed = Blank("HandClosed");
        // HandCursor returns the cursor and, through its out parameter, fills the page's progress
        // image.
        cursor.LeftCursor = HandCursor(cursor.transform, "LeftCursor", out cursor.LeftProgress);
        cursor.RightCursor = HandCursor(cursor.transform, "RightCursor", out cursor.RightProgress);

        // Food panels: info, the food to press, and its nutrients, on each side.
        NutrientsPage nutrients = Page<NutrientsPage>(pages, true);
        // The two food panels sit at x -500 and 500. FoodPanel hands each side's parts to Core.
        FoodPanel(core, Obj("Nutrients Left", nutrients.transform, true, -500, 0).transform, true);
        FoodPanel(core, Obj("Nutrients Right", nutrients.transform, true, 500, 0).transform, false);

        FreeChoice3dPage freeChoice3d = Page<FreeChoice3dPage>(pages, true);
        freeChoice3d.Carousel = Obj("Carousel", freeChoice3d.transform);
        // The onscreen mark is at the page centre, and the offscreen mark is 1080 below it.
        freeChoice3d.OnscreenMark = Obj("OnscreenMark", freeChoice3d.transform).transform;
        freeChoice3d.OffscreenMark = Obj("OffscreenMark", freeChoice3d.transform, true, 0, -1080).transform;

        QuickSort3dPage quickSort3d = Page<QuickSort3dPage>(pages, true);
        quickSort3d.SortingContainer = Obj("SortingContainer", quickSort3d.transform);
        quickSort3d.OnscreenMark = Obj("OnscreenMark", quickSort3d.transform).transform;
        quickSort3d.OffscreenMark = Obj("OffscreenMark", quickSort3d.transform, true, 0, -1080).transform;

        QuickSortSummaryPage quickSortSummary = Page<QuickSortSummaryPage>(pages, true);
        quickSortSummary.TotalCorrect = Label(quickSortSummary.transform, "TotalCorrect");
        quickSortSummary.TotalIncorrect = Label(quickSortSummary.transform, "TotalIncorrect");
        quickSortSummary.MenuItemsRemaining = Label(quickSortSummary.transform, "MenuItemsRemaining");
        quickSortSummary.Continue = Btn<Button>(quickSortSummary.transform, "Continue", 700, -450);
        // The quick sort summary 3D page needs no fields, so it is only created.
        Page<QuickSortSummary3dPage>(pages, true);

        RunnerPage runner = Page<RunnerPage>(pages, true);
        // The Message label is not stored in a field; it is reached by its name.
        Label(runner.transform, "Message");

        RunnerSummaryPage runnerSummary = Page<RunnerSummaryPage>(pages, true);
        runnerSummary.TitleText = Label(runnerSummary.transform, "TitleText");
        runnerSummary.OverviewText = Label(runnerSummary.transform, "OverviewText");
        runnerSummary.ResultText = Label(runnerSummary.transform, "ResultText");
        runnerSummary.MissionUnlocked = (RectTransform)Obj("MissionUnlocked", runnerSummary.transform).transform;
        runnerSummary.Continue = Btn<Button>(runnerSummary.transform, "Continue", 700, -450);
        RunnerSummary3dPage runnerSummary3d = Page<RunnerSummary3dPage>(pages, true);
        runnerSummary3d.SeedsCollectedValue = Label(runnerSummary3d.transform, "SeedsCollectedValue");
        runnerSummary3d.CoinsCollectedValue = Label(runnerSummary3d.transform, "CoinsCollectedValue");
        // Both planets start inactive, each with an Idle state and a named state that lasts 2.
        runnerSummary3d.PlanetSuccess = Planet(runnerSummary3d.transform, "PlanetSuccess", "planet - the seeding");
        runnerSummary3d.PlanetFailure = Planet(runnerSummary3d.transform, "PlanetFailure", "planet - the failing");

        ForcedChoice3dPage forcedChoice3d = Page<ForcedChoice3dPage>(pages, true);
        forcedChoice3d.Alien = Alien(forcedChoice3d.transform);
        forcedChoice3d.OnscreenMark = Obj("OnscreenMark", forcedChoice3d.transform).transform;
        forcedChoice3d.OffscreenMark = Obj("OffscreenMark", forcedChoice3d.transform, true, 0, -1080).transform;
        ForcedChoiceSummaryPage forcedChoiceSummary = Page<ForcedChoiceSummaryPage>(pages, true);
        forcedChoiceSummary.TotalCorrect = Label(forcedChoiceSummary.transform, "TotalCorrect");
        forcedChoiceSummary.TotalIncorrect = Label(forcedChoiceSummary.transform, "TotalIncorrect");
        forcedChoiceSummary.Continue = Btn<Button>(forcedChoiceSummary.transform, "Continue", 700, -450);
        // Find works on the page's name because Page names each page object after its type, so the
        // alien goes under the page just created.
        Page<ForcedChoiceSummary3dPage>(pages, true).Alien = Alien(pages.Find("ForcedChoiceSummary3dPage"));

        // Outro and cutscene.
        OutroPage outro = Page<OutroPage>(pages);
        // The outro's text and Continue button are not stored in fields; they are reached by name.
        Label(Obj("Background", outro.transform).transform, "Text");
        Btn<Button>(outro.transform, "Continue", 700, -450);
        CutscenePage cutscene = Page<CutscenePage>(pages);
        // The movie texture and its audio clip both last 3 seconds.
        Obj("MovieImage", cutscene.transform).AddComponent<RawImage>();
        cutscene.Cutscene = new MovieTexture();
        cutscene.Cutscene.name = "Cutscene";
        cutscene.Cutscene.duration = 3f;
        cutscene.Cutscene.audioClip = Clip("CutsceneAudio", 3f);

        return pageSet;
    }

    //---------------------------------------------------------------------------------------------
    private static void BuildLevels(Transform root, Core core)
    {
        // Levels and stages are made inactive and without RectTransforms, by the Level and Stage
        // helpers.
        Transform levels = Obj("Levels", root).transform;

        MapLevel mapLevel = core.MapLevel = Level<MapLevel>(levels);
        // The second argument is the number of lines: two before login and three after.
        mapLevel.PreLoginDialogue = Dialogue("Dialogue/PreLogin", 2);
        mapLevel.PostLoginDialogue = Dialogue("Dialogue/PostLogin", 3);

        LearningLevel learningLevel = core.LearningLevel = Level<LearningLevel>(levels);
        learningLevel.DialogueStage = Stage<DialogueStage>(learningLevel.transform);

        CampaignLevel campaignLevel = core.CampaignLevel = Level<CampaignLevel>(levels);
        // Free choice and the runner are both stages of the campaign level.
        FreeChoiceStage freeChoice = campaignLevel.FreeChoiceStage = Stage<FreeChoiceStage>(campaignLevel.transform);
        freeChoice.EatingFoodAudio = Clip("EatingFood", 0.5f);
        freeChoice.NutrientsChangingAudio = Clip("NutrientsChanging", 0.5f);
        freeChoice.CorrectFoodAudio = Clip("CorrectFood", 0.5f);
        freeChoice.IncorrectFoodAudio = Clip("IncorrectFood", 0.5f);
        RunnerStage runner = campaignLevel.RunnerStage = Stage<RunnerStage>(campaignLevel.transform);
        runner.BackgroundMusic = Clip("RunnerMusic", 60f);
        // All four runner effect sounds share one 0.3-second clip.
        runner.LaserSound = runner.MoveSound = runner.EnterScreenSound = runner.MessageSound = Clip("RunnerFx", 0.3f);
        // The explosion template has a MeshRenderer, and all five of its curves run straight from
        // 0 at 0 to 1 at 1.
        runner.ExplosionFxPrefab = Prefab("ExplosionFx");
        runner.ExplosionFxPrefab.AddComponent<MeshRenderer>();
        Explosion explosion = runner.ExplosionFxPrefab.AddComponent<Explosion>();
        explosion.ScaleCurve = explosion.DisplacementCurve = explosion.ClipCurve = explosion.RampMinCurve = explosion.RampMaxCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        // The pickup effects are templates with only a ParticleSystem.
        runner.CoinPickupFxPrefab = Prefab("CoinPickupFx");
        runner.CoinPickupFxPrefab.AddComponent<ParticleSystem>();
        runner.SeedPickupFxPrefab = Prefab("SeedPickupFx");
        runner.SeedPickupFxPrefab.AddComponent<ParticleSystem>();

        AssessmentLevel assessmentLevel = core.AssessmentLevel = Level<AssessmentLevel>(levels);
        QuickSortStage quickSort = assessmentLevel.QuickSortStage = Stage<QuickSortStage>(assessmentLevel.transform);
        quickSort.ConsumeFoodAudio = Clip("ConsumeFood", 0.5f);
        quickSort.CorrectFoodAudio = Clip("CorrectFood", 0.5f);
        quickSort.IncorrectFoodAudio = Clip("IncorrectFood", 0.5f);
        // The countdown sprites load from "Blank/" like the other sprites.
        quickSort.TimesUpAudio = Clip("TimesUp", 1f);
        quickSort.Countdown3 = Blank("Countdown3");
        quickSort.Countdown2 = Blank("Countdown2");
        quickSort.Countdown1 = Blank("Countdown1");
        quickSort.CountdownGo = Blank("CountdownGo");

        ForcedChoiceLevel forcedChoiceLevel = core.ForcedChoiceLevel = Level<ForcedChoiceLevel>(levels);
        ForcedChoiceStage forcedChoice = forcedChoiceLevel.ForcedChoiceStage = Stage<ForcedChoiceStage>(forcedChoiceLevel.transform);
        forcedChoice.EatingFoodAudio = Clip("EatingFood", 0.5f);
        forcedChoice.NutrientsChangingAudio = Clip("NutrientsChanging", 0.5f);
        forcedChoice.FitnessLevelUpAudio = Clip("FitnessLevelUp", 0.5f);
        forcedChoice.FitnessLevelDownAudio = Clip("FitnessLevelDown", 0.5f);

        OutroLevel outroLevel = core.OutroLevel = Level<OutroLevel>(levels);
        outroLevel.OutroStage = Stage<OutroStage>(outroLevel.transform);
        // "\\n" puts a backslash and an n into the string, not a line break.
        outroLevel.OutroStage.Message = "Outro/Message\\nWell done!";
        outroLevel.OutroStage.MessageSound = Clip("OutroMessage", 1f);

        // Stars and their missions: a mission of each kind on the first star, each locked until the
        // one before is complete; the second star is for day 2.
        Transform stars = Obj("Stars", root).transform;
        // Passing true also searches inactive children. The PageSet was built before this call, so
        // the map page's Stars holder already exists.
        Transform mapStars = core.PageSet.GetComponentInChildren<MapPage>(true).transform.Find("Stars");
        // Star 1 is for day 1 and is placed at 400, 800 on the map.
        Star star1 = Star(stars, mapStars, "Star1", 1, 400, 800);
        // The learning mission is the only mission on star 1 not locked on reset; the others wait
        // their turn.
        LearningMission learning = Mission<LearningMission>(star1, "LearningMission", -3, 2, false);
        learning.Dialogue = Dialogue("Dialogue/Learning", 3);
        // Lines[1] is the second of three lines, on the right panel by Dialogue's alternation. Its
        // support object is an inactive child of the dialogue page.
        learning.Dialogue.Lines[1].SupportGameObject = Obj("LearningSupport", core.PageSet.GetComponentInChildren<DialoguePage>(true).transform, false);

        CampaignMission campaign = Mission<CampaignMission>(star1, "CampaignMission", 3, 2, true);
        campaign.TitleTerm = "Campaign/Title";
        campaign.OverviewTerm = "Campaign/Overview";
        campaign.SuccessTerm = "Campaign/Success";
        campaign.FailureTerm = "Campaign/Failure";
        campaign.NumBaseShields = 1;
        campaign.FreeChoiceOptions = new FreeChoiceStage.FreeChoiceOptions();
        // The campaign has two plate slots, one for breakfast and one for lunch.
        campaign.FreeChoiceOptions.PlateSlots = new FreeChoiceStage.FreeChoiceOptions.PlateSlot[2];
        campaign.FreeChoiceOptions.PlateSlots[0].MenuName = "Breakfast";
        campaign.FreeChoiceOptions.PlateSlots[1].MenuName = "Lunch";
        campaign.FreeChoiceIntroDialogue = Dialogue("Dialogue/FreeChoiceIntro", 1);
        campaign.FreeChoiceIntroDialogue.ShowOnce = true;
        campaign.RunnerIntroDialogue = Dialogue("Dialogue/RunnerIntro", 1);
        campaign.RunnerIntroDialogue.ShowOnce = true;
        campaign.RunnerSuccessDialogue = Dialogue("Dialogue/RunnerSuccess", 1);
        campaign.RunnerFailureDialogue = Dialogue("Dialogue/RunnerFailure", 1);
        // The runner set is built under the root and starts inactive.
        campaign.RunnerSet = RunnerSet(root);

        AssessmentMission assessment = Mission<AssessmentMission>(star1, "AssessmentMission", 3, -2, true);
        assessment.MenuName = "Snacks";
        // The quick sort lasts 20 seconds over the Snacks menu.
        assessment.Duration = 20f;
        assessment.QuickSortIntroDialogue = Dialogue("Dialogue/QuickSortIntro", 1);
        assessment.QuickSortIntroDialogue.ShowOnce = true;

        ForcedChoiceMission forced = Mission<ForcedChoiceMission>(star1, "ForcedChoiceMission", -3, -2, true);
        forced.MenuName = "AlienFood";
        forced.ForcedChoiceIntroDialogue = Dialogue("Dialogue/ForcedChoiceIntro", 1);

        // The outro mission sits below the others and is also locked on reset.
        Mission<OutroMission>(star1, "OutroMission", 0, -3, true);
        mapLevel.QuickMission = campaign;

        // Star 2 is for day 2 and holds a single unlocked mission with a one-line dialogue.
        Star star2 = Star(stars, mapStars, "Star2", 2, 1500, 300);
        Mission<LearningMission>(star2, "Day2Mission", 0, 2, false).Dialogue = Dialogue("Dialogue/Day2", 1);

        // Core's star list keeps the order star 1, star 2.
        core.Stars = new[] { star1, star2 };
    }

    //---------------------------------------------------------------------------------------------
    private static RunnerSet RunnerSet(Transform root)
    {
        // The runner set and all its parts are plain objects without RectTransforms, and the set
        // starts inactive.
        RunnerSet set = Obj("RunnerSet", root, false, 0, 0, false).AddComponent<RunnerSet>();
        // Every pickup lies between z 15 and 90, so all are met before the distance of 100.
        set.TotalDistance = 100f;
        // The three lanes are 3 apart, at x -3, 0 and 3.
        set.LeftLane = Obj("LeftLane", set.transform, true, -3, 0, false).transform;
        set.CenterLane = Obj("CenterLane", set.transform, true, 0, 0, false).transform;
        set.RightLane = Obj("RightLane", set.transform, true, 3, 0, false).transform;
        set.CameraMarker = Obj("CameraMarker", set.transform, true, 0, 3, false).transform;
        // This replaces the position Obj set, putting the camera 3 up and 10 behind the set.
        set.CameraMarker.localPosition = new Vector3(0f, 3f, -10f);
        set.FX = Obj("FX", set.transform, false, 0, 0, false);
        // The ship has a solid box collider of size 1, and each pickup has a trigger collider of
        // size 1.
        set.Ship = Obj("Ship", set.transform, false, 0, 0, false).AddComponent<Ship>();
        set.Ship.gameObject.AddComponent<BoxCollider>().size = Vector3.one;

        // Along the lanes (z is the distance at which the ship meets it).
        Pickup<Asteroid>(set.CenterLane, 30f).ExplosionSound = Clip("Explosion", 0.5f);
        Pickup<Asteroid>(set.CenterLane, 60f).ExplosionSound = Clip("Explosion", 0.5f);
        Pickup<Asteroid>(set.LeftLane, 80f).ExplosionSound = Clip("Explosion", 0.5f);
        // Along the centre lane the ship meets a coin at 15, then asteroids at 30 and 60.
        Pickup<Coin>(set.CenterLane, 15f).PickupSound = Clip("CoinPickup", 0.3f);
        Pickup<Coin>(set.LeftLane, 45f).PickupSound = Clip("CoinPickup", 0.3f);
        Pickup<Seed>(set.LeftLane, 50f).PickupSound = Clip("SeedPickup", 0.3f);
        Pickup<Seed>(set.RightLane, 90f).PickupSound = Clip("SeedPickup", 0.3f);
        return set;
    }

    private static T Pickup<T>(Transform lane, float z) where T : Component
    {
        // The pickup is named after its component type. Obj places it at the lane's origin, and
        // the next line moves it along z.
        GameObject go = Obj(typeof(T).Name, lane, true, 0, 0, false);
        go.transform.localPosition = new Vector3(0f, 0f, z);
        BoxCollider collider = go.AddComponent<BoxCollider>();
        collider.size = Vector3.one;
        collider.isTrigger = true;
        // The component is added last, after its collider exists.
        return go.AddComponent<T>();
    }

    private static Star Star(Transform stars, Transform mapStars, string name, int day, float x, float y)
    {
        // Each star has an object under the Stars root and, with the same name, a map object under
        // the map page's Stars. Its term is "Star/" plus its name.
        Star star = Obj(name, stars).AddComponent<Star>();
        star.StarTerm = "Star/" + name;
        star.Day = day;
        star.MapTransform = Obj(name, mapStars).transform;
        // This sets the world position, not the local one.
        star.MapTransform.position = new Vector3(x, y, 0f);
        // Every star has its own StarMap child with the star open and close states.
        star.StarMap = Obj("StarMap", star.transform);
        StarAnimator(star.StarMap);
        return star;
    }

    private static T Mission<T>(Star star, string name, float x, float y, bool locked) where T : Mission
    {
        T mission = Obj(name, star.transform, true, 0, 0, false).AddComponent<T>();
        // For "CampaignMission" the terms are "Mission/CampaignMission" and
        // "Mission/CampaignMission/Flavor".
        mission.MissionTerm = "Mission/" + name;
        mission.FlavorTerm = "Mission/" + name + "/Flavor";
        mission.LockedOnReset = locked;
        // The map position is local to the mission, at the given x and y.
        mission.MapTransform = Obj("MapTransform", mission.transform, true, x, y, false).transform;
        // Array.Resize creates the array on the first mission and then grows it by one, so
        // Missions keeps creation order. Star 1 ends with Learning, Campaign, Assessment,
        // ForcedChoice and Outro.
        System.Array.Resize(ref star.Missions, star.Missions == null ? 1 : star.Missions.Length + 1);
        star.Missions[star.Missions.Length - 1] = mission;
        return mission;
    }

    /// <summary>
    /// A dialogue of some lines whose terms are "term/1", "term/2"..., alternating between the left
    /// (Doc Bohdie) and the right (Director Scarlett) panel.
    /// </summary>
    private static Dialogue Dialogue(string term, int lines)
    {
        Dialogue dialogue = new Dialogue();
        dialogue.Lines = new Line[lines];
        for (int i = 0; i < lines; ++i)
        {
            dialogue.Lines[i] = new Line();
            dialogue.Lines[i].Text = term + "/" + (i + 1);
            // Dialogue("Dialogue/PostLogin", 3) gives "Dialogue/PostLogin/1" on the left for
            // DocBohdie, "/2" on the right for DirectorScarlett, and "/3" on the left again. Zero
            // lines give an empty array.
            dialogue.Lines[i].PanelType = i % 2 == 0 ? PanelType.LeftCharacter : PanelType.RightCharacter;
            dialogue.Lines[i].Character = i % 2 == 0 ? Character.DocBohdie : Character.DirectorScarlett;
        }
        return dialogue;
    }

    /// <summary>
    /// What the dialogue page's panel animations do: a state shows the panels that are open in it.
    /// </summary>
    private class PanelsOpen : StateMachineBehaviour
    {
        /// <summary>
        /// Each state holds the page and the panels that are open in it.
        /// </summary>
        private DialoguePage m_Page;
        private bool m_Left;
        private bool m_Right;

        public PanelsOpen(DialoguePage page, bool left, bool right)
        {
            m_Page = page;
            m_Left = left;
            m_Right = right;
        }

        /// <summary>
        /// Both panels are set on entry, so entering a state also closes the panel that belongs to
        /// the other side.
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            m_Page.LeftPanel.gameObject.SetActive(m_Left);
            m_Page.RightPanel.gameObject.SetActive(m_Right);
        }
    }

    //---------------------------------------------------------------------------------------------
    private static GameObject StarButtonPrefab()
    {
        // A star button is an Image and a Button with a Name label and Lock and Attention
        // children.
        GameObject prefab = Prefab("StarButton");
        prefab.AddComponent<Image>();
        prefab.AddComponent<Button>();
        StarButton starButton = prefab.AddComponent<StarButton>();
        starButton.NameText = Label(prefab.transform, "Name");
        starButton.Lock = Obj("Lock", prefab.transform);
        starButton.Attention = Obj("Attention", prefab.transform);
        return prefab;
    }

    private static GameObject MissionButtonPrefab()
    {
        GameObject prefab = Prefab("MissionButton");
        prefab.AddComponent<Image>();
        prefab.AddComponent<Button>();
        MissionButton missionButton = prefab.AddComponent<MissionButton>();
        missionButton.NameText = Label(prefab.transform, "Name");
        missionButton.Lock = Obj("Lock", prefab.transform);
        missionButton.Attention = Obj("Attention", prefab.transform);
        // The callout sits 120 below the button, with its flavour text and a Start button 60 below
        // that.
        missionButton.Callout = Obj("Callout", prefab.transform, true, 0, -120);
        Animator callout = missionButton.Callout.AddComponent<Animator>();
        callout.AddState("callout_close");
        // Show prints a callout as open only while callout_open is its current state.
        callout.AddState("callout_open");
        missionButton.FlavorText = Label(missionButton.Callout.transform, "Flavor");
        missionButton.StartButton = Btn<Button>(missionButton.Callout.transform, "Start", 0, -60);
        return prefab;
    }

    /// <summary>
    /// The open and close states that MapPage, Map3dPage and a star's map play and trigger.
    /// </summary>
    private static void StarAnimator(GameObject go)
    {
        Animator animator = go.AddComponent<Animator>();
        // Open leads from closed idle through Opening, which lasts 1, to open idle; Close leads
        // back through Closing to closed idle. The two transitions with no trigger leave the timed
        // states.
        animator.AddState("Star_ClosedIdle");
        animator.AddState("Star_Opening", 1f);
        animator.AddState("Star_OpenIdle");
        animator.AddState("Star_Closing", 1f);
        animator.AddTransition("Star_ClosedIdle", "Star_Opening", "Open");
        animator.AddTransition("Star_Opening", "Star_OpenIdle", null);
        animator.AddTransition("Star_OpenIdle", "Star_Closing", "Close");
        animator.AddTransition("Star_Closing", "Star_ClosedIdle", null);
    }

    private static Animator Planet(Transform parent, string name, string state)
    {
        // The planet object starts inactive.
        Animator animator = Obj(name, parent, false).AddComponent<Animator>();
        animator.AddState("Idle");
        animator.AddState(state, 2f);
        return animator;
    }

    private static Alien Alien(Transform parent)
    {
        GameObject go = Obj("Alien", parent, true, 0, 0, false);
        Animator animator = go.AddComponent<Animator>();
        // This adds Idle0 through Idle5, six states, and then Eat, LevelUp and LevelDown: the nine
        // names show looks for.
        for (int level = 0; level <= 5; ++level)
            animator.AddState("Idle" + level);
        animator.AddState("Eat");
        animator.AddState("LevelUp");
        animator.AddState("LevelDown");
        return go.AddComponent<Alien>();
    }

    private static T Page<T>(Transform pages, bool stayActiveInStack = false) where T : Page
    {
        // The page object is named after its type, which lets it be found by that name. It is
        // centred on the screen through its world position.
        GameObject go = Obj(typeof(T).Name, pages, true, 0, 0);
        go.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        // The page is sized to the whole screen and gets a CanvasGroup.
        Size(go, Screen.width, Screen.height).AddComponent<CanvasGroup>();
        T page = go.AddComponent<T>();
        // Pages built with true stay active while under another page in the stack; the rest keep
        // the default of false.
        page.StayActiveInStack = stayActiveInStack;
        return page;
    }

    private static T GestureImage<T>(T page) where T : Page
    {
        // The confirmation starts inactive under an active "gesture image" holder. The page is
        // returned so its sound can be set at once.
        GameObject confirmation = Obj("Confirmation", Obj("gesture image", page.transform).transform, false);
        confirmation.AddComponent<Image>();
        // A mark, so that show tells when the confirmation is up.
        Obj("Check", confirmation.transform);
        return page;
    }

    private static DialoguePanel Panel(Transform parent, string name, float x)
    {
        // Dialogue panels sit 300 below the centre, each with a name, a text and a character
        // image.
        DialoguePanel panel = Obj(name, parent, true, x, -300).AddComponent<DialoguePanel>();
        panel.NameText = Label(panel.transform, "Name");
        panel.DialogueText = Label(panel.transform, "Text");
        panel.CharacterImage = Obj("Character", panel.transform).AddComponent<Image>();
        return panel;
    }

    private static void FoodPanel(Core core, Transform panel, bool left)
    {
        // The info sits at y 300 and the food button at 100. The Nutrients component goes on the
        // panel object itself.
        FoodInfo info = Obj("FoodInfo", panel, true, 0, 300).AddComponent<FoodInfo>();
        info.FoodName = Label(info.transform, "FoodName");
        info.ServingSize = Label(info.transform, "ServingSize");
        FoodButton foodButton = Obj("FoodButton", panel, true, 0, 100).AddComponent<FoodButton>();
        foodButton.Button = Btn<Button>(foodButton.transform, "Food", 0, 0);
        foodButton.FoodAttach = Obj("FoodAttach", foodButton.transform).transform;
        foodButton.FoodImage = Obj("FoodImage", foodButton.FoodAttach).AddComponent<RawImage>();
        Nutrients nutrients = panel.gameObject.AddComponent<Nutrients>();
        // Each nutrient gets a fill meter, returned through the out parameter, and a numeric value
        // shown inside it.
        nutrients.CarbsNumericMeter = Numeric(panel, "Carbs", out nutrients.CarbsFillMeter);
        nutrients.VitaminsNumericMeter = Numeric(panel, "Vitamins", out nutrients.VitaminsFillMeter);
        nutrients.ProteinNumericMeter = Numeric(panel, "Protein", out nutrients.ProteinFillMeter);
        nutrients.FiberNumericMeter = Numeric(panel, "Fiber", out nutrients.FiberFillMeter);
        nutrients.FatNumericMeter = Numeric(panel, "Fat", out nutrients.FatFillMeter);
        if (left)
        {
            core.FoodInfoLeft = info;
            core.FoodButtonLeft = foodButton;
            core.NutrientsLeft = nutrients;
        }
        else
        {
            core.FoodInfoRight = info;
            core.FoodButtonRight = foodButton;
            core.NutrientsRight = nutrients;
        }
    }

    private static NumericMeter Numeric(Transform parent, string name, out FillMeter fill)
    {
        // The fill image is of the Filled type, which show prints as its fill amount.
        fill = Obj(name + "Fill", parent).AddComponent<FillMeter>();
        fill.FillImage = Obj("Fill", fill.transform).AddComponent<Image>();
        fill.FillImage.type = Image.Type.Filled;
        NumericMeter numeric = Obj(name + "Value", fill.transform).AddComponent<NumericMeter>();
        // The value label starts at "0".
        numeric.Indicator = Label(numeric.transform, "Text", "0");
        return numeric;
    }

    private static Meter Meter(Transform parent, string name)
    {
        // The meter is built as a RangeMeter 40 by 300, with an Indicator and a Range image.
        RangeMeter meter = Size(Obj(name + "Meter", parent), 40, 300).AddComponent<RangeMeter>();
        meter.Indicator = Obj("Indicator", meter.transform).transform;
        meter.Range = Obj("Range", meter.transform).AddComponent<Image>();
        return meter;
    }

    private static RectTransform HandCursor(Transform parent, string name, out Image progress)
    {
        // The cursor sits under the hand, so it must not catch the raycast meant for the buttons.
        GameObject hand = Obj(name, parent);
        hand.AddComponent<Image>().raycastTarget = false;
        // The progress image is filled and, like the cursor, does not catch raycasts.
        progress = Obj("Progress", hand.transform).AddComponent<Image>();
        progress.type = Image.Type.Filled;
        progress.raycastTarget = false;
        return (RectTransform)hand.transform;
    }

    //---------------------------------------------------------------------------------------------
    private static T Level<T>(Transform levels) where T : Level
    {
        // Levels and stages are inactive, non-UI objects named after their type.
        return Obj(typeof(T).Name, levels, false, 0, 0, false).AddComponent<T>();
    }

    private static T Stage<T>(Transform level) where T : Stage
    {
        return Obj(typeof(T).Name, level, false, 0, 0, false).AddComponent<T>();
    }


    /// <summary>
    /// A GameObject under a parent; a UI object (with a RectTransform) unless ui is false.
    /// </summary>
    private static GameObject Obj(string name, Transform parent, bool active = true, float x = 0f, float y = 0f, bool ui = true)
    {
        // UI objects get a RectTransform when created. SetParent with false keeps the local
        // values, the position is set locally with z 0, and the active flag is set last.
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0f);
        go.SetActive(active);
        return go;
    }

    private static GameObject Prefab(string name)
    {
        // A template is active itself but sits under the inactive Prefabs, so it stays asleep
        // while its copies come out active.
        return Obj(name, s_Prefabs);
    }

    private static GameObject Size(GameObject go, float width, float height)
    {
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    private static Text Label(Transform parent, string name, string text = "")
    {
        // Every label gets a Localize component, and its text is the string given, empty by
        // default.
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        label.gameObject.AddComponent<I2.Loc.Localize>();
        return label;
    }

    private static T Btn<T>(Transform parent, string name, float x, float y) where T : Button
    {
        // Buttons are 160 by 60 with an Image.
        GameObject go = Size(Obj(name, parent, true, x, y), 160f, 60f);
        go.AddComponent<Image>();
        return go.AddComponent<T>();
    }

    private static InputField Input(Transform parent, string name, float x, float y)
    {
        // Input fields are 400 by 60 with an Image.
        GameObject go = Size(Obj(name, parent, true, x, y), 400f, 60f);
        go.AddComponent<Image>();
        return go.AddComponent<InputField>();
    }

    private static Sprite Blank(string name)
    {
        // Resources.Load returns null when no sprite exists at "Blank/<name>".
        return Resources.Load<Sprite>("Blank/" + name);
    }

    private static AudioClip Clip(string name, float seconds)
    {
        // The clip is mono at 44100 Hz with the seconds times 44100 samples, truncated, not
        // streamed. For example, 0.5 seconds gives 22050 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}

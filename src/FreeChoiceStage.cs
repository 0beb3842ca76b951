/*
 * Runs a food-picking stage: the player fills one plate slot at a time by choosing a food from a
 * rotating carousel, and each pick is scored as correct or incorrect. StartStage looks up one menu
 * per configured slot, resets the counters and HUD, and starts the intro. The intro waits for page
 * transitions and any dialogue before it hooks up the carousel handlers. Select starts Co_EatFood,
 * which scores the pick, advances m_PlateSlotIndex and either loads the next slot's menu or starts
 * the outro. The outro closes the pages and calls EndStage, which removes the same handlers and
 * pops the stage's pages.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FreeChoiceStage : Stage
{
    /// <summary>
    /// Defines the free choice stage options. Designers can use the Options tab on
    /// the StageManager to edit these parameters.
    /// </summary>
    [System.Serializable]
    public class FreeChoiceOptions
    {
        /// <summary>
        /// The menu name to use for each plate slot.
        /// </summary>
        public PlateSlot[] PlateSlots;

        /// <summary>
        /// One entry per plate slot; StartStage looks up MenuName and skips names with no menu, so
        /// the plate can have fewer slots than this array has entries.
        /// </summary>
        [System.Serializable]
        public struct PlateSlot
        {
            public string MenuName;
        }
    }

    /// <summary>
    /// Sound to play while animating eating food.
    /// </summary>
    public AudioClip EatingFoodAudio;

    /// <summary>
    /// Sound to play while animating food nutrients.
    /// </summary>
    public AudioClip NutrientsChangingAudio;

    /// <summary>
    /// Sound to play when correct food is eaten.
    /// </summary>
    public AudioClip CorrectFoodAudio;

    /// <summary>
    /// Sound to play when incorrect food is eaten.
    /// </summary>
    public AudioClip IncorrectFoodAudio;

    /// <summary>
    /// Designers can edit the stage options using the Options tab on the
    /// StageManager.
    /// </summary>
    [HideInInspector]
    public FreeChoiceOptions Options;

    /// <summary>
    /// Designers can edit the intro dialogue using the Stages tab on the
    /// StageManager.
    /// </summary>
    [HideInInspector]
    public Dialogue IntroDialogue;

    /// <summary>
    /// Total correct executed thisstage.
    /// </summary>
    private int m_TotalCorrect;
    /// <summary>
    /// Reset to zero in StartStage, raised by one for each correct pick in Co_EatFood, and mirrored
    /// into the HUD TotalCorrect text each time it changes.
    /// </summary>
    public int TotalCorrect
    {
        get { return m_TotalCorrect; }
    }

    /// <summary>
    /// Total incorrect execute this stage.
    /// </summary>
    private int m_TotalIncorrect;
    /// <summary>
    /// Counts incorrect picks the same way TotalCorrect counts correct ones, and is shown in the
    /// HUD TotalIncorrect text.
    /// </summary>
    public int TotalIncorrect
    {
        get { return m_TotalIncorrect; }
    }

    /// <summary>
    /// Index keeping track of active plate slot.
    /// </summary>
    private int m_PlateSlotIndex;
    /// <summary>
    /// Menus in plate-slot order, with m_PlateSlotIndex as the cursor into it. Its Count, not the
    /// length of PlateSlots, sets the number of plate slots and the index at which Co_EatFood
    /// starts the outro.
    /// </summary>
    private List<FreeChoiceMenu> m_Menus = new List<FreeChoiceMenu>();

    private void Awake()
    {
    }

    /// <summary>
    /// Example: three PlateSlots where one name has no menu give m_Menus.Count = 2, so the plate is
    /// set up with two slots and the stage ends after two picks.
    /// </summary>
    public override void StartStage()
    {
        base.StartStage();

        Core.Instance.FoodData.SetActiveDailyTarget("default");

        // Get food menus.
        m_Menus.Clear();
        foreach (var plateSlot in Options.PlateSlots)
        {
            var menu = Core.Instance.FoodData.GetMenu<FreeChoiceMenu>(plateSlot.MenuName);
            // Menus that are not found are dropped without an error, so the remaining menus fill
            // the earlier slots in order.
            if (menu != null)
            {
                m_Menus.Add(menu);
            }
        }

        m_PlateSlotIndex = 0;
        m_TotalCorrect = 0;
        m_TotalIncorrect = 0;
        // Reads index 0, so at least one menu must resolve. The menu is reset before the carousel
        // receives it, and Co_EatFood follows the same order for each later slot.
        m_Menus[m_PlateSlotIndex].Reset();

        // Resets the camera and clears the left food panels so no food from an earlier run shows
        // before the player has focused an item.
        Core.Instance.GameCamera.transform.rotation = Quaternion.identity;
        Core.Instance.NutrientsLeft.gameObject.SetActive(true);
        Core.Instance.NutrientsRight.gameObject.SetActive(false);
        Core.Instance.FoodInfoLeft.SetFood(null);
        Core.Instance.FoodButtonLeft.SetFood(null);
        Core.Instance.NutrientsLeft.SetFood(null, null);

        // Stays disabled through this stage; nothing below turns it back on.
        Core.Instance.FoodButtonLeft.Button.interactable = false;

        var hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        hudPage.FoodCarousel.SetMenu(m_Menus[m_PlateSlotIndex]);
        hudPage.FoodPlate.NumPlateSlots = m_Menus.Count;
        // A duration of 0 snaps the plate to the first slot instead of animating.
        hudPage.FoodPlate.RotateTo(m_PlateSlotIndex, 0.0f);
        hudPage.ObjectiveText.GetComponent<Localize>().SetTerm(m_Menus[m_PlateSlotIndex].Objective);
        hudPage.TotalCorrect.text = m_TotalCorrect.ToString();
        hudPage.TotalIncorrect.text = m_TotalIncorrect.ToString();

        // Started by name so that EndStage can stop it with StopCoroutine("Co_PlayIntro"). In
        // Unity, stopping by string only works on coroutines started by string.
        StartCoroutine("Co_PlayIntro");
    }

    public override void EndStage()
    {
        // Stopping these first keeps a pending intro from adding listeners, a pending eat from
        // moving to the next slot, or an outro from ending the stage again, after the stage has
        // ended; input comes back on if the outro was cut off.
        StopCoroutine("Co_PlayIntro");
        StopCoroutine("Co_EatFood");
        StopCoroutine("Co_PlayOuttro");
        Core.Instance.InputEnabled = true;

        var hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        hudPage.FoodCarousel.RotateLeft.onScroll.RemoveListener(RotateLeft_Scroll);
        hudPage.FoodCarousel.RotateLeft.onClick.RemoveListener(RotateLeft_Click);
        hudPage.FoodCarousel.Select.onClick.RemoveListener(Select_Click);
        hudPage.FoodCarousel.RotateRight.onScroll.RemoveListener(RotateRight_Scroll);
        hudPage.FoodCarousel.RotateRight.onClick.RemoveListener(RotateRight_Click);
        hudPage.FoodCarousel.onFocusChanged.RemoveListener(FoodCarousel_FocusChanged);

        var pageSet = Core.Instance.PageSet;
        // Pops pages while the top page is the dialogue, nutrients or 3D page, and stops at the
        // first other page. This covers an intro dialogue that was still open when the stage
        // ended.
        while (pageSet.CurrentPage == pageSet.GetPage<DialoguePage>() ||
               pageSet.CurrentPage == pageSet.GetPage<NutrientsPage>() ||
               pageSet.CurrentPage == pageSet.GetPage<FreeChoice3dPage>())
        {
            pageSet.Pop();
        }

        base.EndStage();
    }

    /// <summary>
    /// Escape opens the pause dialog even while paused, because that check comes before the Paused
    /// return. The W cheat and the clearing of the selection only run while the game is not paused.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Core.Instance.PageSet.GetPage<PausePage>().PushDialog();
        }

        if (Core.Instance.Paused)
        {
            return;
        }

        if (Core.Instance.EnableCheats && Input.GetKeyDown(KeyCode.W))
        {
            StartCoroutine("Co_PlayOuttro");
        }

        if (!Core.Instance.InputEnabled)
        {
            // While input is disabled, clearing the selected object keeps keyboard or gamepad
            // submit from pressing a focused carousel button.
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    /// <summary>
    /// Copies the focused carousel item's food into the left info panel, food button and nutrients
    /// panel. It runs after the intro, after each new slot loads, and on every focus change.
    /// </summary>
    private void UpdateFoodButton()
    {
        var hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        var foodItem = hudPage.FoodCarousel.GetFocusedItem().MenuItem;
        Core.Instance.FoodInfoLeft.SetFood(foodItem.Food);
        Core.Instance.FoodButtonLeft.SetFood(foodItem.Food);
        Core.Instance.NutrientsLeft.SetFood(foodItem.Food, foodItem);
    }

    /// <summary>
    /// The carousel buttons stay disabled, and no handlers are attached, until the transitions and
    /// the optional dialogue have finished.
    /// </summary>
    private IEnumerator Co_PlayIntro()
    {
        var hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        hudPage.FoodCarousel.RotateLeft.interactable = false;
        hudPage.FoodCarousel.Select.interactable = false;
        hudPage.FoodCarousel.RotateRight.interactable = false;

        var nutrientsPage = Core.Instance.PageSet.GetPage<NutrientsPage>();
        var freeChoice3dPage = Core.Instance.PageSet.GetPage<FreeChoice3dPage>();

        int transitionCount = 0;
        // Each of the three pages raises the same counter when its transition-in ends.
        PageEventHandler transitionHandler = (Page page) =>
        {
            ++transitionCount;
        };

        hudPage.TransitionInEnd += transitionHandler;
        nutrientsPage.TransitionInEnd += transitionHandler;
        freeChoice3dPage.TransitionInEnd += transitionHandler;

        hudPage.SetupFreeChoiceTransition();
        hudPage.TransitionIn();
        nutrientsPage.Push();
        freeChoice3dPage.Push();

        // Continues after two TransitionInEnd events have been counted, from whichever of the
        // three pages sends them.
        while (transitionCount < 2)
        {
            yield return null;
        }

        hudPage.TransitionInEnd -= transitionHandler;
        nutrientsPage.TransitionInEnd -= transitionHandler;
        freeChoice3dPage.TransitionInEnd -= transitionHandler;

        // The dialogue is skipped in quick play and when it has no lines. A ShowOnce dialogue
        // plays only while WasShown is false, and WasShown is set only after the dialogue page
        // finishes.
        if (!Core.Instance.EnableQuickPlay && IntroDialogue != null && IntroDialogue.Lines.Length > 0)
        {
            if (!IntroDialogue.ShowOnce || !IntroDialogue.WasShown)
            {
                var dialoguePage = Core.Instance.PageSet.GetPage<DialoguePage>();
                dialoguePage.Dialogue = IntroDialogue;
                yield return StartCoroutine(dialoguePage.ShowPageEnumerator());

                IntroDialogue.WasShown = true;
            }
        }

        UpdateFoodButton();

        // These six handlers are removed again in both Co_PlayOuttro and EndStage, so each list
        // must match this one.
        hudPage.FoodCarousel.RotateLeft.onScroll.AddListener(RotateLeft_Scroll);
        hudPage.FoodCarousel.RotateLeft.onClick.AddListener(RotateLeft_Click);
        hudPage.FoodCarousel.Select.onClick.AddListener(Select_Click);
        hudPage.FoodCarousel.RotateRight.onScroll.AddListener(RotateRight_Scroll);
        hudPage.FoodCarousel.RotateRight.onClick.AddListener(RotateRight_Click);
        hudPage.FoodCarousel.onFocusChanged.AddListener(FoodCarousel_FocusChanged);

        hudPage.FoodCarousel.RotateLeft.interactable = true;
        hudPage.FoodCarousel.Select.interactable = true;
        hudPage.FoodCarousel.RotateRight.interactable = true;
        yield break;
    }

    /// <summary>
    /// Removes the handlers and disables input, then waits until all three pages report
    /// TransitionOutEnd. After that it pops the nutrients and 3D pages, turns input back on and
    /// ends the stage.
    /// </summary>
    private IEnumerator Co_PlayOuttro()
    {
        var hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        hudPage.FoodCarousel.RotateLeft.interactable = false;
        hudPage.FoodCarousel.Select.interactable = false;
        hudPage.FoodCarousel.RotateRight.interactable = false;

        hudPage.FoodCarousel.RotateLeft.onScroll.RemoveListener(RotateLeft_Scroll);
        hudPage.FoodCarousel.RotateLeft.onClick.RemoveListener(RotateLeft_Click);
        hudPage.FoodCarousel.Select.onClick.RemoveListener(Select_Click);
        hudPage.FoodCarousel.RotateRight.onScroll.RemoveListener(RotateRight_Scroll);
        hudPage.FoodCarousel.RotateRight.onClick.RemoveListener(RotateRight_Click);
        hudPage.FoodCarousel.onFocusChanged.RemoveListener(FoodCarousel_FocusChanged);

        Core.Instance.InputEnabled = false;

        var nutrientsPage = Core.Instance.PageSet.GetPage<NutrientsPage>();
        var freeChoice3dPage = Core.Instance.PageSet.GetPage<FreeChoice3dPage>();

        int transitionCount = 0;
        PageEventHandler transitionHandler = (Page page) =>
        {
            ++transitionCount;
        };

        hudPage.TransitionOutEnd += transitionHandler;
        nutrientsPage.TransitionOutEnd += transitionHandler;
        freeChoice3dPage.TransitionOutEnd += transitionHandler;

        hudPage.TransitionOut();
        nutrientsPage.TransitionOut();
        freeChoice3dPage.TransitionOut();

        while (transitionCount < 3)
        {
            yield return null;
        }

        hudPage.TransitionOutEnd -= transitionHandler;
        nutrientsPage.TransitionOutEnd -= transitionHandler;
        freeChoice3dPage.TransitionOutEnd -= transitionHandler;

        // These pops run only after the out transitions finish, so the pages animate out before
        // they leave the page stack.
        nutrientsPage.Pop();
        freeChoice3dPage.Pop();
        Core.Instance.InputEnabled = true;

        EndStage();
    }

    /// <summary>
    /// Timing for each pick: 0.3 s to move the food, 1.0 s of feedback, then 0.3 s for the plate
    /// rotation, which is 1.6 s in all. The last slot adds 1.0 s before the outro starts, for 2.6 s
    /// in all.
    /// </summary>
    private IEnumerator Co_EatFood()
    {
        var freeChoice3dPage = Core.Instance.PageSet.GetPage<FreeChoice3dPage>();
        var hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        // The focused item is captured here, so a focus change during the waits does not change
        // which item is scored.
        var focusedItem = hudPage.FoodCarousel.GetFocusedItem();

        hudPage.FoodCarousel.RotateLeft.interactable = false;
        hudPage.FoodCarousel.Select.interactable = false;
        hudPage.FoodCarousel.RotateRight.interactable = false;

        var plateSlot = hudPage.FoodPlate.GetPlateSlot(m_PlateSlotIndex);
        // The 0.3 s move matches the wait on the next line, so the copy appears as the move ends.
        focusedItem.FoodToken.MoveFoodTo(plateSlot.transform, 0.3f);

        yield return new WaitForSeconds(0.3f);

        // A copy is left on the plate slot, at its centre and at the carousel token's scale, while
        // the carousel token is hidden.
        var plateFoodToken = Instantiate(focusedItem.FoodToken.gameObject).GetComponent<FoodToken>();
        plateFoodToken.transform.SetParent(plateSlot.transform);
        plateFoodToken.transform.localPosition = Vector3.zero;
        plateFoodToken.transform.localScale = focusedItem.FoodToken.transform.localScale;
        focusedItem.FoodToken.gameObject.SetActive(false);

        float animDuration = 1.0f;

        // A correct pick adds one shield and an incorrect pick removes one. The matching counter,
        // HUD text and sound change with it.
        if (focusedItem.MenuItem.Correct)
        {
            plateFoodToken.SetState(FoodToken.FoodState.Correct);
            m_TotalCorrect += 1;
            Core.Instance.ModifyShields(1);
            hudPage.TotalCorrect.text = m_TotalCorrect.ToString();
            AudioManager.Instance.UI.Play(CorrectFoodAudio);
        }
        else
        {
            plateFoodToken.SetState(FoodToken.FoodState.Incorrect);
            m_TotalIncorrect += 1;
            Core.Instance.ModifyShields(-1);
            hudPage.TotalIncorrect.text = m_TotalIncorrect.ToString();
            AudioManager.Instance.UI.Play(IncorrectFoodAudio);
        }

        yield return new WaitForSeconds(animDuration);

        // Example with two menus: the first pick moves the index from 0 to 1, which is less than
        // 2, so the plate rotates and menu 1 loads. The second pick moves the index to 2, which
        // equals Count, so the plate does not rotate and the outro starts.
        m_PlateSlotIndex += 1;
        if (m_PlateSlotIndex < m_Menus.Count)
        {
            hudPage.FoodPlate.RotateTo(m_PlateSlotIndex, 0.3f);
        }

        yield return new WaitForSeconds(0.3f);

        if (m_PlateSlotIndex == m_Menus.Count)
        {
            yield return new WaitForSeconds(1.0f);
            StartCoroutine("Co_PlayOuttro");
        }
        else
        {
            // Same order as in StartStage: reset the menu, give it to the carousel, set its
            // objective, then refresh the left panels.
            m_Menus[m_PlateSlotIndex].Reset();
            hudPage.FoodCarousel.SetMenu(m_Menus[m_PlateSlotIndex]);
            hudPage.ObjectiveText.GetComponent<Localize>().SetTerm(m_Menus[m_PlateSlotIndex].Objective);
            UpdateFoodButton();
            // The buttons come back on only when a slot remains; after the last slot they stay
            // disabled until the outro.
            hudPage.FoodCarousel.RotateLeft.interactable = true;
            hudPage.FoodCarousel.Select.interactable = true;
            hudPage.FoodCarousel.RotateRight.interactable = true;
        }
    }

    /// <summary>
    /// Logs the scroll delta, but each scroll event turns the carousel by one step whatever the
    /// delta's size.
    /// </summary>
    private void RotateLeft_Scroll()
    {
        var hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        var scrollDelta = hudPage.FoodCarousel.RotateLeft.onScroll.ScrollDelta;
        Debug.Log("ScrollDelta = " + scrollDelta.ToString());
        hudPage.FoodCarousel.RotateToLeft();
    }

    private void RotateLeft_Click()
    {
        var hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        hudPage.FoodCarousel.RotateToLeft();
    }

    /// <summary>
    /// Picks are ignored while the carousel is rotating, so the scored item is the one the carousel
    /// settled on. Stopping Co_EatFood before starting it again keeps two eats from running at
    /// once.
    /// </summary>
    private void Select_Click()
    {
        var hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        if (hudPage.FoodCarousel.IsRotating)
        {
            return;
        }

        StopCoroutine("Co_EatFood");
        StartCoroutine("Co_EatFood");
    }

    private void RotateRight_Scroll()
    {
        var hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        var scrollDelta = hudPage.FoodCarousel.RotateRight.onScroll.ScrollDelta;
        Debug.Log("ScrollDelta = " + scrollDelta.ToString());
        hudPage.FoodCarousel.RotateToRight();
    }

    private void RotateRight_Click()
    {
        var hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        hudPage.FoodCarousel.RotateToRight();
    }

    /// <summary>
    /// Refreshes the left panels to show the newly focused food.
    /// </summary>
    private void FoodCarousel_FocusChanged()
    {
        UpdateFoodButton();
    }
}

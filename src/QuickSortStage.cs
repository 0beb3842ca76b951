/*
 * Runs one timed quick-sort round. The player is shown pairs of foods and clicks the one matching
 * each menu item's objective, scoring correct or incorrect until the menu is used up or Duration
 * elapses. StartStage resets counters, meters and the HUD, then starts the intro, which brings in
 * the round's pages, may play a dialogue, counts down and deals the first pair. Update runs the
 * timer and starts the outro when the round ends; the outro shows the summary and then calls
 * EndStage. m_StartTime and m_EndTime hold float.MaxValue to mean not started and not ended, and
 * every phase checks them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;


public class QuickSortStage : Stage 
{
    public AudioClip    ConsumeFoodAudio;
    public AudioClip    CorrectFoodAudio;
    public AudioClip    IncorrectFoodAudio;
    public AudioClip    TimesUpAudio;
    
    public Sprite       Countdown3;
    public Sprite       Countdown2;
    public Sprite       Countdown1;
    public Sprite       CountdownGo;

    /// <summary>
    /// Round length in seconds, measured with Time.time from the end of the countdown.
    /// </summary>
    [HideInInspector]   public float            Duration;
    [HideInInspector]   public QuickSortMenu    Menu;
    [HideInInspector]   public Dialogue         IntroDialogue;
        
    /// <summary>
    /// float.MaxValue until the countdown finishes; Update then shows the full Duration and cannot
    /// end the round.
    /// </summary>
    private float       m_StartTime;
    /// <summary>
    /// float.MaxValue until the round ends; once set, it freezes the timer display and stops new
    /// pairs being dealt.
    /// </summary>
    private float       m_EndTime;
    /// <summary>
    /// Decreases by one on every pick, right or wrong.
    /// </summary>
    private int         m_MenuItemsRemaining;
    private int         m_TotalCorrect;
    private int         m_TotalIncorrect;
    /// <summary>
    /// True while a pick is being animated and scored, so Update waits for the last pick's feedback
    /// before starting the outro.
    /// </summary>
    private bool        m_EatingFood;

    private Food        m_FoodLeft;
    private Food        m_FoodRight;
    /// <summary>
    /// Compared by reference with the picked food.
    /// </summary>
    private Food        m_FoodCorrect;

    public int MenuItemsRemaining
    {
        get { return m_MenuItemsRemaining; }
    }

    public int TotalCorrect
    {
        get { return m_TotalCorrect; }
    }

    public int TotalIncorrect
    {
        get { return m_TotalIncorrect; }
    }

    private void Awake()
    {
    }   

    public override void StartStage()
    {
        base.StartStage();

        Core.Instance.FoodData.SetActiveDailyTarget("default");

        Menu.Reset();

        // Both markers go back to the sentinel, so Update shows the full Duration during the
        // intro.
        m_StartTime = float.MaxValue;
        m_EndTime = float.MaxValue;
        m_MenuItemsRemaining = Menu.GetSize();
        m_TotalCorrect = 0;
        m_TotalIncorrect = 0;
        
        Core.Instance.GameCamera.transform.rotation = Quaternion.identity;
        Core.Instance.ResetShields(0);
        Core.Instance.CarbsMeter.SetValue(Core.Instance.Carbs, 0.0f);
        Core.Instance.VitaminsMeter.SetValue(Core.Instance.Vitamins, 0.0f);
        Core.Instance.ProteinMeter.SetValue(Core.Instance.Protein, 0.0f);
        Core.Instance.FiberMeter.SetValue(Core.Instance.Fiber, 0.0f);
        Core.Instance.FatMeter.SetValue(Core.Instance.Fat, 0.0f);

        Core.Instance.NutrientsLeft.gameObject.SetActive(true);
        Core.Instance.NutrientsRight.gameObject.SetActive(true);

        // Both sides are cleared so no food from an earlier round shows during the intro.
        Core.Instance.FoodInfoLeft.SetFood(null);
        Core.Instance.FoodButtonLeft.SetFood(null);
        Core.Instance.NutrientsLeft.SetFood(null, null);

        Core.Instance.FoodInfoRight.SetFood(null);
        Core.Instance.FoodButtonRight.SetFood(null);
        Core.Instance.NutrientsRight.SetFood(null, null);

        HudPage hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        hudPage.ObjectiveText.text      = string.Empty;
        hudPage.TotalCorrect.text       = m_TotalCorrect.ToString();
        hudPage.TotalIncorrect.text     = m_TotalIncorrect.ToString();
        hudPage.PairsRemaining.text     = m_MenuItemsRemaining.ToString();
        hudPage.TimeRemaining.text      = string.Empty;
        
        // Started by name so EndStage can stop it by the same string; Unity's string StopCoroutine
        // only stops coroutines started that way.
        StartCoroutine("Co_PlayIntro");
    }

    public override void EndStage()
    {
        // Stops any running intro, eating sequence or outro before the pages they touch are popped;
        // input comes back on if the outro was cut off.
        StopCoroutine("Co_PlayIntro");
        StopCoroutine("Co_EatFood");
        StopCoroutine("Co_PlayOuttro");
        Core.Instance.InputEnabled = true;
        
        HudPage hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        // Returns any countdown popups still showing to the pool.
        hudPage.TimerPopupManager.Reset();
        
        // Also needed when the stage ends before the outro has removed these listeners; removing
        // one that is not attached has no effect.
        Core.Instance.FoodButtonLeft.Button.onClick.RemoveListener(FoodButtonLeft_Click);
        Core.Instance.FoodButtonRight.Button.onClick.RemoveListener(FoodButtonRight_Click);

        var pageSet = Core.Instance.PageSet;
        // Pops while the top page is one this stage uses, unwinding them from the top down; the
        // loop stops at the first page not in this list.
        while (pageSet.CurrentPage == pageSet.GetPage<DialoguePage>() ||
               pageSet.CurrentPage == pageSet.GetPage<FaceWarningPage>() ||
               pageSet.CurrentPage == pageSet.GetPage<NutrientsPage>() ||
               pageSet.CurrentPage == pageSet.GetPage<QuickSort3dPage>() ||
               pageSet.CurrentPage == pageSet.GetPage<QuickSortSummaryPage>() ||
               pageSet.CurrentPage == pageSet.GetPage<QuickSortSummary3dPage>())
        {
            pageSet.Pop();
        }

        base.EndStage();
    }

    protected override void Update()
    {
        base.Update();

        // Checked before the pause test, so Escape is read even while paused; everything after the
        // pause test is skipped while paused.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Core.Instance.PageSet.GetPage<PausePage>().PushDialog();
        }
        if (Core.Instance.Paused)
            return;

        // Before the countdown ends, the HUD shows the whole Duration, e.g. 60 shows as 60.00.
        if ( m_StartTime == float.MaxValue )
        {
            var hudPage = Core.Instance.PageSet.GetPage<HudPage>();
            hudPage.TimeRemaining.text = string.Format("{0:0.00}", Duration);
        }
        else if (m_StartTime != float.MaxValue && m_EndTime == float.MaxValue)
        {
            var hudPage = Core.Instance.PageSet.GetPage<HudPage>();
            // Counts down, clamped at zero: Duration 60 and 45.5 s in shows 14.50.
            hudPage.TimeRemaining.text = string.Format("{0:0.00}", Mathf.Max(0.0f, Duration - (Time.time - m_StartTime)));

            // Ends when no pairs remain and the last pick has finished, or when time runs out.
            // Setting m_EndTime makes this branch run only once.
            if ((!m_EatingFood && m_MenuItemsRemaining <= 0) || (Time.time - m_StartTime >= Duration))
            {
                m_EndTime = Time.time;
                // Any outro already running by name is stopped first, so only one runs.
                StopCoroutine("Co_PlayOuttro");
                StartCoroutine("Co_PlayOuttro");
            }
        }
        else
        {
            var hudPage = Core.Instance.PageSet.GetPage<HudPage>();
            // After the end, the display stays at the time that was left when the round ended.
            hudPage.TimeRemaining.text = string.Format("{0:0.00}", Mathf.Max(0.0f, Duration - (m_EndTime - m_StartTime)));
        }

        if (!Core.Instance.InputEnabled)
        {
            // Clears the UI selection every frame while input is off, so no control keeps focus.
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }
    }

    /// <summary>
    /// Takes the next menu item and gets its left and right foods, remembering which one is
    /// correct. It then sends the objective's localization term and both foods to the HUD, buttons
    /// and nutrient panels.
    /// </summary>
    private void NewMenuItem()
    {
        PairMenuItem menuItem = Menu.GetNextMenuItem();

        menuItem.RandomizePair(out m_FoodLeft, out m_FoodRight);
        m_FoodCorrect = menuItem.FoodCorrect;

        HudPage hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        hudPage.ObjectiveText.GetComponent<Localize>().SetTerm(menuItem.Objective);

        Core.Instance.FoodInfoLeft.SetFood(m_FoodLeft);
        Core.Instance.FoodButtonLeft.SetFood(m_FoodLeft);
        Core.Instance.NutrientsLeft.SetFood(m_FoodLeft, menuItem);

        Core.Instance.FoodInfoRight.SetFood(m_FoodRight);
        Core.Instance.FoodButtonRight.SetFood(m_FoodRight);
        Core.Instance.NutrientsRight.SetFood(m_FoodRight, menuItem);
    }

    /// <summary>
    /// Runs the intro: brings in the HUD, nutrients and 3D pages and waits for all three, may play
    /// the intro dialogue, counts down 3-2-1-Go, then deals the first pair and starts the clock.
    /// </summary>
    private IEnumerator Co_PlayIntro()
    {
        // The buttons stay non-interactable until the countdown has finished.
        Core.Instance.FoodButtonLeft.Button.interactable = false;
        Core.Instance.FoodButtonRight.Button.interactable = false;
        
        var hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        
        var nutrientsPage   = Core.Instance.PageSet.GetPage<NutrientsPage>();
        var quickSort3dPage = Core.Instance.PageSet.GetPage<QuickSort3dPage>();
            
        // The shared handler counts TransitionInEnd events from the three pages; the loop below
        // waits for three.
        var transitionCount = 0;
        PageEventHandler transitionHandler = page =>
        {
            transitionCount++;
        };

        hudPage.TransitionInEnd += transitionHandler;
        nutrientsPage.TransitionInEnd += transitionHandler;
        quickSort3dPage.TransitionInEnd += transitionHandler;

        hudPage.SetupQuickSortTransition();

        hudPage.TransitionIn();
        nutrientsPage.Push();
        quickSort3dPage.Push();
            
        while (transitionCount < 3)
        {
            yield return null;
        }

        // Unsubscribed so later transitions of these pages no longer update this coroutine's
        // counter.
        hudPage.TransitionInEnd -= transitionHandler;
        nutrientsPage.TransitionInEnd -= transitionHandler;
        quickSort3dPage.TransitionInEnd -= transitionHandler;

        // The dialogue is skipped in quick play, when there is none or it has no lines, and when
        // it is show-once and has already been shown.
        if ( !Core.Instance.EnableQuickPlay && IntroDialogue != null && IntroDialogue.Lines.Length > 0 )
        {   
            if ( !IntroDialogue.ShowOnce || !IntroDialogue.WasShown )
            {
                DialoguePage dialoguePage = Core.Instance.PageSet.GetPage<DialoguePage>();
                dialoguePage.Dialogue = IntroDialogue;
                // Waits for the dialogue page's own enumerator to finish before continuing.
                yield return StartCoroutine(dialoguePage.ShowPageEnumerator());
                IntroDialogue.WasShown = true;
            }
        }

        // Listeners are attached before the countdown, but clicks cannot land until the buttons
        // are made interactable below.
        Core.Instance.FoodButtonLeft.Button.onClick.AddListener(FoodButtonLeft_Click);
        Core.Instance.FoodButtonRight.Button.onClick.AddListener(FoodButtonRight_Click);
        
        // Go appears 3.5 s after this point, with the popups one second apart.
        yield return new WaitForSeconds(0.5f);
        hudPage.TimerPopupManager.SpawnPopup<PopupSprite>().Setup(Vector3.zero, Countdown3);
        yield return new WaitForSeconds(1.0f);
        hudPage.TimerPopupManager.SpawnPopup<PopupSprite>().Setup(Vector3.zero, Countdown2);
        yield return new WaitForSeconds(1.0f);
        hudPage.TimerPopupManager.SpawnPopup<PopupSprite>().Setup(Vector3.zero, Countdown1);
        yield return new WaitForSeconds(1.0f);
        hudPage.TimerPopupManager.SpawnPopup<PopupSprite>().Setup(Vector3.zero, CountdownGo);
        
        NewMenuItem();
        
        Core.Instance.FoodButtonLeft.Button.interactable = true;
        Core.Instance.FoodButtonRight.Button.interactable = true;

        // The clock starts here, so the intro and countdown do not use up round time.
        m_StartTime = Time.time;
        // Reset here because StartStage does not clear it.
        m_EatingFood = false;
    }

    /// <summary>
    /// Runs the outro: locks input, plays a times-up sound if pairs are left, transitions the three
    /// round pages out and pops two of them, pushes the summary, waits for it to leave, then
    /// restores input and ends the stage.
    /// </summary>
    private IEnumerator Co_PlayOuttro()
    {
        Core.Instance.FoodButtonLeft.Button.interactable = false;
        Core.Instance.FoodButtonRight.Button.interactable = false;

        Core.Instance.FoodButtonLeft.Button.onClick.RemoveListener(FoodButtonLeft_Click);
        Core.Instance.FoodButtonRight.Button.onClick.RemoveListener(FoodButtonRight_Click);

        // With input off, Update keeps clearing the UI selection.
        Core.Instance.InputEnabled = false;

        // Play a little sound if we ran out of time
        if ( m_MenuItemsRemaining > 0 )
            AudioManager.Instance.UI.Play(TimesUpAudio);

        yield return new WaitForSeconds(1.5f);
        
        var transitionCount = 0;
        PageEventHandler transitionHandler = page =>
        {
            transitionCount++;
        };

        var hudPage         = Core.Instance.PageSet.GetPage<HudPage>();
        var nutrientsPage   = Core.Instance.PageSet.GetPage<NutrientsPage>();
        var quickSort3dPage = Core.Instance.PageSet.GetPage<QuickSort3dPage>();

        transitionCount = 0;
        hudPage.TransitionOutEnd += transitionHandler;
        nutrientsPage.TransitionOutEnd += transitionHandler;
        quickSort3dPage.TransitionOutEnd += transitionHandler;
        
        hudPage.TransitionOut();
        nutrientsPage.TransitionOut();
        quickSort3dPage.TransitionOut();

        while (transitionCount < 3)
        {
            yield return null;
        }

        hudPage.TransitionOutEnd -= transitionHandler;
        nutrientsPage.TransitionOutEnd -= transitionHandler;
        quickSort3dPage.TransitionOutEnd -= transitionHandler;

        // The HUD only transitions out; it is not popped here.
        nutrientsPage.Pop();
        quickSort3dPage.Pop();
        
        var summaryPage = Core.Instance.PageSet.GetPage<QuickSortSummaryPage>();

        transitionCount = 0;
        summaryPage.TransitionOutEnd += transitionHandler;
        
        summaryPage.Push();

        // This waits for the summary's TransitionOutEnd, not its transition in, so the coroutine
        // stays suspended until the summary page leaves, e.g. after Continue.
        while (transitionCount < 1)
        {
            yield return null;
        }

        summaryPage.TransitionOutEnd -= transitionHandler;
        
        Core.Instance.InputEnabled = true;

        // EndStage stops this coroutine by name, so this call is the last step.
        EndStage();
    }

    /// <summary>
    /// Handles one pick: locks both buttons, moves the picked food to the eat mark, scores it
    /// against the correct food, waits for feedback, then deals the next pair if the round goes on.
    /// </summary>
    private IEnumerator Co_EatFood(FoodButton foodButton)
    {
        var quickSort3dPage = Core.Instance.PageSet.GetPage<QuickSort3dPage>();
        var hudPage = Core.Instance.PageSet.GetPage<HudPage>();

        // Set first so Update cannot end the round part way through a pick.
        m_EatingFood = true;

        Core.Instance.FoodButtonLeft.Button.interactable = false;
        Core.Instance.FoodButtonRight.Button.interactable = false;

        Food pickedFood;
        // The button that was not clicked is cleared, so only the picked food is still shown.
        if (foodButton == Core.Instance.FoodButtonLeft)
        {
            pickedFood = m_FoodLeft;
            Core.Instance.FoodButtonRight.SetFood(null);
        }
        else
        {
            pickedFood = m_FoodRight;
            Core.Instance.FoodButtonLeft.SetFood(null);
        }

        foodButton.MoveFoodTo(hudPage.EatFoodQuickSortMark, 0.4f, 0.0f, 0.3f);
        yield return new WaitForSeconds(0.4f);

        var animDuration = 0.5f;

        // Scores correct only if the pick is the same Food object the menu item marked correct.
        if (ReferenceEquals(pickedFood, m_FoodCorrect))
        {
            m_TotalCorrect++;
            // Both branches use up a menu item, so every pick brings the round closer to its end.
            m_MenuItemsRemaining--;
            hudPage.TotalCorrect.text       = m_TotalCorrect.ToString();
            hudPage.PairsRemaining.text     = m_MenuItemsRemaining.ToString();

            AudioManager.Instance.UI.Play(CorrectFoodAudio);
        }
        else
        {
            m_TotalIncorrect++;
            m_MenuItemsRemaining--;

            hudPage.TotalIncorrect.text       = m_TotalIncorrect.ToString();
            hudPage.PairsRemaining.text     = m_MenuItemsRemaining.ToString();


            AudioManager.Instance.UI.Play(IncorrectFoodAudio);
        }

        yield return new WaitForSeconds(animDuration);

        // A new pair is shown only if pairs remain, the round has not ended and time remains.
        if ( m_MenuItemsRemaining > 0 && m_EndTime == float.MaxValue && (Time.time - m_StartTime < Duration))
        {
            // Otherwise the buttons stay locked, and Update starts the outro once m_EatingFood
            // clears.
            Core.Instance.FoodButtonLeft.Button.interactable = true;
            Core.Instance.FoodButtonRight.Button.interactable = true;
    
            NewMenuItem();
        }

        // Cleared last, so the end check in Update waits until this feedback delay is over.
        m_EatingFood = false;
    }
    
    private void FoodButtonLeft_Click()
    {
        // Any pick still running is stopped before a new one starts by name with the clicked
        // button as its single argument.
        StopCoroutine("Co_EatFood");
        StartCoroutine("Co_EatFood", Core.Instance.FoodButtonLeft);
    }

    private void FoodButtonRight_Click()
    {
        StopCoroutine("Co_EatFood");
        StartCoroutine("Co_EatFood", Core.Instance.FoodButtonRight);
    }
}

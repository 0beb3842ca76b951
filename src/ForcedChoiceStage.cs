/*
 * Runs a two-food quiz round where each pick raises the shared fitness level if it is the menu
 * item's correct food and lowers it otherwise. StartStage resets counters, meters and food
 * displays, then starts Co_PlayIntro. The intro brings in the HUD, nutrients and 3D pages, shows
 * the intro dialogue, and only then hooks the button listeners and deals the first pair. Each
 * click runs Co_EatFood, which scores and animates the pick, then deals the next pair or, at
 * fitness level 5, runs Co_PlayOuttro through the summary page to EndStage. Coroutines are started
 * by name so EndStage can stop them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using I2.Loc;

public class ForcedChoiceStage : Stage
{
	[HideInInspector]
	public ForcedChoiceMenu Menu;

	[HideInInspector]
	public Dialogue IntroDialogue;

	public AudioClip EatingFoodAudio;
	public AudioClip NutrientsChangingAudio;
	public AudioClip FitnessLevelUpAudio;
	public AudioClip FitnessLevelDownAudio;

	/// <summary>
	/// Running counts of picks since StartStage; the HUD shows them after each eat and the summary
	/// page reads them.
	/// </summary>
	public int TotalCorrect { get { return m_TotalCorrect; } }
	public int TotalIncorrect { get { return m_TotalIncorrect; } }

	/// <summary>
	/// The current pair as dealt by NewMenuItem; Co_EatFood compares the picked food against
	/// m_FoodCorrect by reference.
	/// </summary>
	private Food m_FoodLeft;
	private Food m_FoodRight;
	private Food m_FoodCorrect;
	
	private int m_TotalCorrect;
	private int m_TotalIncorrect;
	
	private void Awake()
	{
	}

	public override void StartStage()
	{
		base.StartStage();

		Core.Instance.FoodData.SetActiveDailyTarget("default");

		Menu.Reset();

		m_TotalCorrect = 0;
		m_TotalIncorrect = 0;

		// Fitness starts at 0 on each run, Co_EatFood moves it by one per pick, and the outro
		// starts when it equals 5.
		Core.Instance.FitnessLevel = 0;
		Core.Instance.GameCamera.transform.rotation = Quaternion.identity;

		// A zero duration, where Co_EatFood passes 0.8, so the meter shows the reset level at
		// once.
		Core.Instance.FitnessMeter.UpdateValue(0f);

		Core.Instance.CarbsMeter.SetValue(Core.Instance.Carbs, 0f);
		Core.Instance.VitaminsMeter.SetValue(Core.Instance.Vitamins, 0f);
		Core.Instance.ProteinMeter.SetValue(Core.Instance.Protein, 0f);
		Core.Instance.FiberMeter.SetValue(Core.Instance.Fiber, 0f);
		Core.Instance.FatMeter.SetValue(Core.Instance.Fat, 0f);

		Core.Instance.NutrientsLeft.gameObject.SetActive(true);
		Core.Instance.NutrientsRight.gameObject.SetActive(true);
		
		// Null food clears both sides until Co_PlayIntro deals the first pair.
		Core.Instance.FoodInfoLeft.SetFood(null);
		Core.Instance.FoodButtonLeft.SetFood(null);
		Core.Instance.NutrientsLeft.SetFood(null, null);
		
		Core.Instance.FoodInfoRight.SetFood(null);
		Core.Instance.FoodButtonRight.SetFood(null);
		Core.Instance.NutrientsRight.SetFood(null, null);

		HudPage hudPage = Core.Instance.PageSet.GetPage<HudPage>();
		hudPage.ObjectiveText.text = string.Empty;
		hudPage.TotalCorrect.text = m_TotalCorrect.ToString();
		hudPage.TotalIncorrect.text = m_TotalIncorrect.ToString();

		// Started by name so that EndStage can stop it with StopCoroutine(string) if the stage
		// ends during the intro.
		StartCoroutine("Co_PlayIntro");
	}

	public override void EndStage()
	{
		// The coroutines are stopped before the listeners are removed, so no pending eat can fire
		// after the stage ends; input comes back on if the outro was cut off.
		StopCoroutine("Co_PlayIntro");
		StopCoroutine("Co_EatFood");
		StopCoroutine("Co_PlayOuttro");
		Core.Instance.InputEnabled = true;

		Core.Instance.FoodButtonLeft.Button.onClick.RemoveListener(FoodButtonLeft_Click);
		Core.Instance.FoodButtonRight.Button.onClick.RemoveListener(FoodButtonRight_Click);

		// Pop all child pages that we might have left up and transitioned in
		PageSet pageSet = Core.Instance.PageSet;
		// Pops while the top page is one this stage brings up, and stops at the first other page
		// so pages beneath the stage stay in place.
		while (pageSet.CurrentPage == pageSet.GetPage<DialoguePage>() ||
			pageSet.CurrentPage == pageSet.GetPage<NutrientsPage>() ||
			pageSet.CurrentPage == pageSet.GetPage<ForcedChoice3dPage>() ||
			pageSet.CurrentPage == pageSet.GetPage<ForcedChoiceSummaryPage>() ||
			pageSet.CurrentPage == pageSet.GetPage<ForcedChoiceSummary3dPage>())
		{
			pageSet.Pop();
		}

		base.EndStage();
	}

	protected override void Update()
	{
		base.Update();

		// Escape is checked before the paused return, so it is still handled while the game is
		// paused.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Core.Instance.PageSet.GetPage<PausePage>().PushDialog();
		}
		if (Core.Instance.Paused)
		{
			return;
		}

		if (Core.Instance.EnableCheats)
		{
			// Instantly win
			if (Input.GetKeyDown(KeyCode.W))
			{
				Core.Instance.FitnessLevel = 5;
			}
		}

		if (!Core.Instance.InputEnabled)
		{
			// Prevent any interaction with the UI
			EventSystem.current.SetSelectedGameObject(null);
		}
	}
	
	/// <summary>
	/// Deals the next pair from Menu. RandomizePair decides which food goes on which side, the
	/// correct food is kept separately, and the localized objective plus all three displays on each
	/// side are refreshed.
	/// </summary>
	private void NewMenuItem()
	{
		PairMenuItem info = Menu.GetNextMenuItem();
		info.RandomizePair(out m_FoodLeft, out m_FoodRight);
		m_FoodCorrect = info.FoodCorrect;

		HudPage hudPage = Core.Instance.PageSet.GetPage<HudPage>();
		hudPage.ObjectiveText.GetComponent<Localize>().SetTerm(info.Objective);

		// Update Food Buttons
		Core.Instance.FoodInfoLeft.SetFood(m_FoodLeft);
		Core.Instance.FoodButtonLeft.SetFood(m_FoodLeft);
		Core.Instance.NutrientsLeft.SetFood(m_FoodLeft, info);
		
		Core.Instance.FoodInfoRight.SetFood(m_FoodRight);
		Core.Instance.FoodButtonRight.SetFood(m_FoodRight);
		Core.Instance.NutrientsRight.SetFood(m_FoodRight, info);
	}

	private IEnumerator Co_PlayIntro()
	{
		// Buttons stay off until the intro finishes, so no pick can arrive before a pair has been
		// dealt.
		Core.Instance.FoodButtonLeft.Button.interactable = false;
		Core.Instance.FoodButtonRight.Button.interactable = false;

		HudPage hudPage = Core.Instance.PageSet.GetPage<HudPage>();
		NutrientsPage nutrientsPage = Core.Instance.PageSet.GetPage<NutrientsPage>();
		ForcedChoice3dPage forcedChoice3dPage = Core.Instance.PageSet.GetPage<ForcedChoice3dPage>();
		
		// Each of the three pages raises TransitionInEnd once; the loop yields one frame at a time
		// until all three have fired, and then the shared handler is detached.
		int transitionCount = 0;
		PageEventHandler transitionHandler = delegate(Page page)
		{
			transitionCount++;
		};
		hudPage.TransitionInEnd += transitionHandler;
		nutrientsPage.TransitionInEnd += transitionHandler;
		forcedChoice3dPage.TransitionInEnd += transitionHandler;
		
		hudPage.SetupForcedChoiceTransition();
		hudPage.TransitionIn();
		nutrientsPage.Push();
		forcedChoice3dPage.Push();

		while (transitionCount < 3)
		{
			yield return null;
		}
		hudPage.TransitionInEnd -= transitionHandler;
		nutrientsPage.TransitionInEnd -= transitionHandler;
		forcedChoice3dPage.TransitionInEnd -= transitionHandler;

		// Quick play skips the dialogue. A ShowOnce dialogue already marked WasShown is skipped
		// too, and WasShown is set only after the dialogue coroutine finishes.
		if (!Core.Instance.EnableQuickPlay)
		{
			// Dialogue
			if (IntroDialogue != null && IntroDialogue.Lines.Length > 0)
			{
				if (!IntroDialogue.ShowOnce || !IntroDialogue.WasShown)
				{
					DialoguePage dialoguePage = Core.Instance.PageSet.GetPage<DialoguePage>();
					dialoguePage.Dialogue = IntroDialogue;
					yield return StartCoroutine(dialoguePage.ShowPageEnumerator());
					IntroDialogue.WasShown = true;
				}
			}
		}

		// Listeners are added here rather than in StartStage, so clicks count only from the end of
		// the intro until the outro or EndStage removes them.
		Core.Instance.FoodButtonLeft.Button.onClick.AddListener(FoodButtonLeft_Click);
		Core.Instance.FoodButtonRight.Button.onClick.AddListener(FoodButtonRight_Click);

		// New Menu Item
		NewMenuItem();

		Core.Instance.FoodButtonLeft.Button.interactable = true;
		Core.Instance.FoodButtonRight.Button.interactable = true;
		yield break;
	}

	private IEnumerator Co_PlayOuttro()
	{
		// Buttons, listeners and input are all cut first so no pick can start another eat while
		// the pages leave.
		Core.Instance.FoodButtonLeft.Button.interactable = false;
		Core.Instance.FoodButtonRight.Button.interactable = false;
		
		Core.Instance.FoodButtonLeft.Button.onClick.RemoveListener(FoodButtonLeft_Click);
		Core.Instance.FoodButtonRight.Button.onClick.RemoveListener(FoodButtonRight_Click);
		Core.Instance.InputEnabled = false;

		HudPage hudPage = Core.Instance.PageSet.GetPage<HudPage>();
		NutrientsPage nutrientsPage = Core.Instance.PageSet.GetPage<NutrientsPage>();
		ForcedChoice3dPage forcedChoice3dPage = Core.Instance.PageSet.GetPage<ForcedChoice3dPage>();
		
		int transitionCount = 0;
		PageEventHandler transitionHandler = delegate(Page page)
		{
			transitionCount++;
		};
		hudPage.TransitionOutEnd += transitionHandler;
		nutrientsPage.TransitionOutEnd += transitionHandler;
		forcedChoice3dPage.TransitionOutEnd += transitionHandler;
		
		// Uses the same counting scheme as the intro, waiting for three TransitionOutEnd events.
		// Only the nutrients and 3D pages are then popped, because the HUD was transitioned in
		// rather than pushed.
		hudPage.TransitionOut();
		nutrientsPage.TransitionOut();
		forcedChoice3dPage.TransitionOut();

		while (transitionCount < 3)
		{
			yield return null;
		}
		hudPage.TransitionOutEnd -= transitionHandler;
		nutrientsPage.TransitionOutEnd -= transitionHandler;
		forcedChoice3dPage.TransitionOutEnd -= transitionHandler;

		nutrientsPage.Pop();
		forcedChoice3dPage.Pop();

		// Transition in Summary page
		ForcedChoiceSummaryPage summaryPage = Core.Instance.PageSet.GetPage<ForcedChoiceSummaryPage>();
		// The counter and handler are reused for the summary page. Its TransitionOutEnd fires only
		// after its Continue button sends it out, so the stage ends once the player dismisses the
		// summary.
		transitionCount = 0;
		summaryPage.TransitionOutEnd += transitionHandler;
		summaryPage.Push();
		while (transitionCount < 1)
		{
			yield return null;
		}
		summaryPage.TransitionOutEnd -= transitionHandler;
		
		Core.Instance.InputEnabled = true;
		EndStage();
	}
	
	/// <summary>
	/// Scores one pick: the other side's food is cleared, the picked food moves to the eating mark,
	/// and fitness moves by one. Then the eat animation, totals, meter and reaction play in that
	/// order. For example, level 4 with the correct food gives 5, the meter rises, and the outro
	/// starts instead of a new pair.
	/// </summary>
	private IEnumerator Co_EatFood(FoodButton foodButton)
	{
		ForcedChoice3dPage forcedChoice3dPage = Core.Instance.PageSet.GetPage<ForcedChoice3dPage>();
		HudPage hudPage = Core.Instance.PageSet.GetPage<HudPage>();

		Core.Instance.FoodButtonLeft.Button.interactable = false;
		Core.Instance.FoodButtonRight.Button.interactable = false;

		// Kept so the eat animation and the meter branch below can compare the old and new levels.
		int prevFitnessLevel = Core.Instance.FitnessLevel;

		Food pickedFood;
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

		// Move the picked food to the eating mark
		foodButton.MoveFoodTo(hudPage.EatFoodForcedChoiceMark, 0.30f, 1.1f, 0.5f);

		// Update the fitness level based on whether the correct food was chosen
		if (pickedFood == m_FoodCorrect)
		{
			m_TotalCorrect++;
			Core.Instance.FitnessLevel++;
		}
		else
		{
			m_TotalIncorrect++;
			Core.Instance.FitnessLevel--;
		}

		// Eat (animation)
		AudioManager.Instance.UI.Play(EatingFoodAudio);
		yield return StartCoroutine(forcedChoice3dPage.Alien.Co_Eat(prevFitnessLevel, Core.Instance.FitnessLevel));

		// Update the totals
		AudioManager.Instance.UI.Play(NutrientsChangingAudio);
		hudPage.TotalCorrect.text = m_TotalCorrect.ToString();
		hudPage.TotalIncorrect.text = m_TotalIncorrect.ToString();

		// Update the fitness meter
		float animDuration = 0.8f;
		// The meter and the alien reaction play only when the level changed; the direction of the
		// change picks the sound.
		if (Core.Instance.FitnessLevel < prevFitnessLevel)
		{
			Core.Instance.FitnessMeter.UpdateValue(animDuration);
			AudioManager.Instance.UI.Play(FitnessLevelDownAudio);
			yield return StartCoroutine(forcedChoice3dPage.Alien.Co_React());
		}
		else if (Core.Instance.FitnessLevel > prevFitnessLevel)
		{
			Core.Instance.FitnessMeter.UpdateValue(animDuration);
			AudioManager.Instance.UI.Play(FitnessLevelUpAudio);
			yield return StartCoroutine(forcedChoice3dPage.Alien.Co_React());
		}

		// Exact equality, so only a step that lands on 5 ends the round.
		if (Core.Instance.FitnessLevel == 5)
		{
			StartCoroutine("Co_PlayOuttro");
		}
		else
		{
			Core.Instance.FoodButtonLeft.Button.interactable = true;
			Core.Instance.FoodButtonRight.Button.interactable = true;

			// Continue playing
			NewMenuItem();
		}
	}
	
	private void FoodButtonLeft_Click()
	{
		// Stops any eat still running so that only one Co_EatFood is active. Starting it by name
		// lets EndStage stop it as well.
		StopCoroutine("Co_EatFood");
		StartCoroutine("Co_EatFood", Core.Instance.FoodButtonLeft);
	}

	private void FoodButtonRight_Click()
	{
		StopCoroutine("Co_EatFood");
		StartCoroutine("Co_EatFood", Core.Instance.FoodButtonRight);
	}
}

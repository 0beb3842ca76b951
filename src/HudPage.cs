using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The heads-up display that stays up over the map and the missions. Each Setup*Transition call
/// picks the parts of one mode: those parts are switched on, the other modes' parts are switched
/// off, and the page's transitions slide that mode's parts in and out (parts in the lower half
/// of the page by the bottom of the screen, the others by the top).
/// </summary>
public class HudPage : TransitionPage
{
    public Text ObjectiveText;
    public Text TotalCorrect;
    public Text TotalIncorrect;
    public Text PairsRemaining;
    public Text TimeRemaining;
    public Text TotalSeeds;
    public Text TotalCoins;

    public FoodCarousel FoodCarousel;
    public FoodPlate FoodPlate;
    public PopupManager TimerPopupManager;

    /// <summary>
    /// Where picked foods fly to in the quick sort and the forced choice.
    /// </summary>
    public Transform EatFoodQuickSortMark;
    public Transform EatFoodForcedChoiceMark;

    /// <summary>
    /// The runner's progress: the ship icon sits between the start and end marks.
    /// </summary>
    public Transform Ship;
    public Transform ShipStartMark;
    public Transform ShipEndMark;

    /// <summary>
    /// Switched on while the time is highlighted.
    /// </summary>
    public GameObject TimeHighlight;

    /// <summary>
    /// The parts shown in each mode; a part may be listed in several modes.
    /// </summary>
    public Transform[] IntroParts = new Transform[0];
    public Transform[] MapParts = new Transform[0];
    public Transform[] FreeChoiceParts = new Transform[0];
    public Transform[] QuickSortParts = new Transform[0];
    public Transform[] RunnerParts = new Transform[0];
    public Transform[] ForcedChoiceParts = new Transform[0];

    private PageTransition[] m_Transitions;

    //---------------------------------------------------------------------------------------------
    public void SetupIntroTransition()
    {
        Setup(0);
    }

    public void SetupMapTransition()
    {
        Setup(1);
    }

    public void SetupFreeChoiceTransition()
    {
        Setup(2);
    }

    public void SetupQuickSortTransition()
    {
        Setup(3);
    }

    public void SetupRunnerTransition()
    {
        Setup(4);
    }

    public void SetupForcedChoiceTransition()
    {
        Setup(5);
    }

    /// <summary>
    /// Places the ship icon at this fraction (0 to 1) of the way from the start to the end mark.
    /// </summary>
    public void SetShipPosition(float position)
    {
        Ship.localPosition = Vector3.Lerp(ShipStartMark.localPosition, ShipEndMark.localPosition, Mathf.Clamp01(position));
    }

    public void HighlightTime(bool highlight)
    {
        TimeHighlight.SetActive(highlight);
    }

    //---------------------------------------------------------------------------------------------
    private void Setup(int mode)
    {
        Transform[][] modes = { IntroParts, MapParts, FreeChoiceParts, QuickSortParts, RunnerParts, ForcedChoiceParts };

        // Built at the first call, before any transition has moved a part, so every transition
        // keeps the parts' layout positions as their places on screen.
        if (m_Transitions == null)
        {
            m_Transitions = new PageTransition[modes.Length];
            for (int i = 0; i < modes.Length; i++)
            {
                m_Transitions[i] = new PageTransition();
                m_Transitions[i].InLength = 0.5f;
                m_Transitions[i].OutLength = 0.5f;
                foreach (Transform part in modes[i])
                {
                    m_Transitions[i].Add(part.localPosition.y < 0f ? TransitionType.Bottom : TransitionType.Top, part, true, true);
                }
            }
        }

        foreach (Transform[] parts in modes)
        {
            foreach (Transform part in parts)
            {
                part.gameObject.SetActive(false);
            }
        }
        foreach (Transform part in modes[mode])
        {
            part.gameObject.SetActive(true);
        }

        PageTransition = m_Transitions[mode];
    }
}

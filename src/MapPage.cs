/*
 * Drives the 2D star map. Show builds one button per star, using a prefab chosen by the star's
 * screen quadrant. If a star is already chosen, Show also builds that star's mission buttons and
 * jumps to the open animation state. Clicking an unlocked star stores it and runs Co_OpenStar,
 * which plays the open animations on this page, the 3D map page and the star's map, then creates
 * mission buttons. Back runs Co_CloseStar, which reverses this and clears the star. A mission
 * button toggles its callout, and the callout's start button calls StartMission, which transitions
 * the HUD and this page out and loads the mission when the out transition ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MapPage : TransitionPage
{
    /// <summary>
    /// One of these four prefabs is chosen for each star by the screen quadrant its map transform
    /// lies in; see CreateStarButtons.
    /// </summary>
    public GameObject StarButtonTlPrefab;
    public GameObject StarButtonTrPrefab;
    public GameObject StarButtonBrPrefab;
    public GameObject StarButtonBlPrefab;

    /// <summary>
    /// Chosen per mission by the same quadrant test as the star prefabs, using the mission's
    /// projected screen position.
    /// </summary>
    public GameObject MissionButtonTlPrefab;
    public GameObject MissionButtonTrPrefab;
    public GameObject MissionButtonBrPrefab;
    public GameObject MissionButtonBlPrefab;

    /// <summary>
    /// Active only while a star is open; Show hides it when no star is set, and Co_CloseStar hides
    /// it after closing.
    /// </summary>
    public Button BackButton;

    public Text Instructions;

    /// <summary>
    /// Kept so DestroyStarButtons can remove every created button before a rebuild and on Hide.
    /// </summary>
    private List<Button> m_StarButtons = new List<Button>();
    private List<MissionButton> m_MissionButtons = new List<MissionButton>();
    /// <summary>
    /// Star whose missions are shown; null means the closed map view. Set by Star_Click or through
    /// CurrentStar, and cleared at the end of Co_CloseStar.
    /// </summary>
    private Star m_CurrentStar;

    public Star CurrentStar
    {
        set { m_CurrentStar = value; }
        get { return m_CurrentStar; }
    }

    //---------------------------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        BackButton.onClick.AddListener(Back_Click);
        // The instructions slide from the top and the back button from the left as part of this
        // page's transition, each lasting half a second.
        PageTransition.Add(TransitionType.Top, Instructions.transform, true, true);
        PageTransition.Add(TransitionType.Left, BackButton.transform, true, true);

        PageTransition.InLength = 0.5f;
        PageTransition.OutLength = 0.5f;
    }

    //---------------------------------------------------------------------------------------------
    public override void Show()
    {
        base.Show();

        // Star buttons are rebuilt on every Show, because Hide destroys them.
        CreateStarButtons();

        // No star set, so hide the back button
        if (m_CurrentStar == null)
        {
            BackButton.gameObject.SetActive(false);
            // Playing the idle state directly puts the page in the closed pose without running the
            // open or close animation.
            GetComponent<Animator>().Play("Star_ClosedIdle");
        }

        // Otherwise create mission buttons around the star
        else
        {
            CreateMissionButtons();
            BackButton.gameObject.SetActive(true);
            GetComponent<Animator>().Play("Star_OpenIdle");
        }
    }

    //---------------------------------------------------------------------------------------------
    public override void Hide()
    {
        base.Hide();

        DestroyStarButtons();
        DestroyMissionButtons();
    }

    //---------------------------------------------------------------------------------------------
    private void CreateStarButtons()
    {
        // Old buttons are destroyed first, so repeated calls never duplicate them.
        DestroyStarButtons();

        foreach (var star in Core.Instance.Stars)
        {
            // Determine where to place the star button based upon the screen position
            GameObject starButtonPrefab;
            // The star's map position is compared directly with screen pixels, unlike missions,
            // which are projected through the game camera first.
            Vector3 screenPos = star.MapTransform.position;
            // Example: on a 1920x1080 screen, a star at (400, 700) has x below 960 and y above
            // 540, so the top-left prefab is used. A point exactly on a midline counts as right or
            // bottom, because both tests are strict.
            if (screenPos.x < Screen.width / 2f)
            {
                if (screenPos.y > Screen.height / 2f)
                    starButtonPrefab = StarButtonTlPrefab;
                else
                    starButtonPrefab = StarButtonBlPrefab;
            }
            else
            {
                if (screenPos.y > Screen.height / 2f)
                    starButtonPrefab = StarButtonTrPrefab;
                else
                    starButtonPrefab = StarButtonBrPrefab;
            }

            // Create the star button
            GameObject starButton = Instantiate(starButtonPrefab) as GameObject;
            Button button = starButton.GetComponent<Button>();

            // setup the text
            starButton.GetComponent<StarButton>().NameText.GetComponent<I2.Loc.Localize>().SetTerm(star.StarTerm);

            // Exactly one of lock and attention is active: a locked star shows its lock, and an
            // unlocked one shows the attention marker.
            starButton.GetComponent<StarButton>().Lock.SetActive(star.Locked);
            starButton.GetComponent<StarButton>().Attention.SetActive(!star.Locked);

            // Parent the star button to the star
            starButton.transform.SetParent(star.MapTransform, false);

            // Copying into a local gives each click listener its own star, however the compiler
            // scopes the foreach variable.
            Star tmpStar = star;
            button.onClick.AddListener(() => { Star_Click(tmpStar); });
            m_StarButtons.Add(button);
        }
    }

    //---------------------------------------------------------------------------------------------
    private void DestroyStarButtons()
    {
        // Unity destroys the objects at the end of the frame, but the list is cleared at once, so
        // a rebuild in the same frame starts from an empty list.
        foreach (var button in m_StarButtons)
            Destroy(button.gameObject);

        m_StarButtons.Clear();
    }

    //---------------------------------------------------------------------------------------------
    private void CreateMissionButtons()
    {
        DestroyMissionButtons();

        // Mission buttons are placed under the child named Missions, not under the star.
        Transform root = transform.FindChild("Missions");
        foreach (var mission in m_CurrentStar.Missions)
        {
            // A locked mission is skipped unless ShowWhenLocked is set, and a completed one unless
            // ShowWhenCompleted is set; a mission that is both is skipped if either flag is off.
            if (mission.Locked && !mission.ShowWhenLocked)
                continue;

            if (mission.Completed && !mission.ShowWhenCompleted)
                continue;

            // Determine where to place the mission button based upon the screen position
            GameObject missionButtonPrefab;
            // The mission's world position is projected to pixels. The result picks the quadrant
            // prefab and is later assigned as the button's position.
            Vector3 screenPos = Core.Instance.GameCamera.WorldToScreenPoint(mission.MapTransform.position);
            if (screenPos.x < Screen.width / 2f)
            {
                if (screenPos.y > Screen.height / 2f)
                    missionButtonPrefab = MissionButtonTlPrefab;
                else
                    missionButtonPrefab = MissionButtonBlPrefab;
            }
            else
            {
                if (screenPos.y > Screen.height / 2f)
                    missionButtonPrefab = MissionButtonTrPrefab;
                else
                    missionButtonPrefab = MissionButtonBrPrefab;
            }

            // Create the mission button
            GameObject missionButtonGO = Instantiate(missionButtonPrefab) as GameObject;
            MissionButton missionButton = missionButtonGO.GetComponent<MissionButton>();
            Button button = missionButtonGO.GetComponent<Button>();

            // setup the text
            missionButtonGO.GetComponent<MissionButton>().NameText.GetComponent<I2.Loc.Localize>().SetTerm(mission.MissionTerm);
            missionButtonGO.GetComponent<MissionButton>().FlavorText.GetComponent<I2.Loc.Localize>().SetTerm(mission.FlavorTerm);

            missionButtonGO.GetComponent<MissionButton>().Lock.SetActive(mission.Locked);
            // Attention shows only on missions that are unlocked and not yet completed.
            missionButtonGO.GetComponent<MissionButton>().Attention.SetActive(!mission.Locked && !mission.Completed);

            // Parenting keeps local values, and the world position is then overwritten with the
            // projected screen point.
            missionButtonGO.transform.SetParent(root, false);

            // parent the button to the 2d ui panel and position it
            missionButtonGO.transform.position = screenPos;

            // hide the callout
            missionButton.Callout.GetComponent<Animator>().Play("callout_close", 0, 1f);
            // Playing callout_close at normalized time 1 jumps to its last frame, so the callout
            // starts closed without animating. The mission is copied to a local so each pair of
            // listeners keeps its own mission and button.
            Mission tmpMission = mission;
            button.onClick.AddListener(() => { MissionCallout_Click(missionButton, tmpMission); });
            missionButton.StartButton.onClick.AddListener(() => { MissionStart_Click(missionButton, tmpMission); });
            m_MissionButtons.Add(missionButton);
        }
    }

    //---------------------------------------------------------------------------------------------
    private void DestroyMissionButtons()
    {
        foreach (var button in m_MissionButtons)
            Destroy(button.gameObject);

        m_MissionButtons.Clear();
    }

    //---------------------------------------------------------------------------------------------
    protected override void Update()
    {
        base.Update();

        if (Core.Instance.Paused)
            return;
        // The cheat keys act only while a star is open.
        if (Core.Instance.EnableCheats)
        {
            // U unlocks and reveals every mission of the open star, then rebuilds the buttons to
            // match.
            if (Input.GetKeyDown(KeyCode.U))
            {
                if (m_CurrentStar != null)
                {
                    foreach (var mission in m_CurrentStar.Missions)
                    {
                        mission.ShowWhenCompleted = true;
                        mission.Locked = false;
                    }
                    CreateMissionButtons();
                }
            }
            // N completes the first incomplete mission and unlocks the one after it. Example: with
            // three missions and only the first complete, N completes the second and unlocks the
            // third. The press that completes the third finds none left incomplete and resets the
            // star in the same frame.
            if (Input.GetKeyDown(KeyCode.N))
            {
                if (m_CurrentStar != null)
                {
                    // find the first mission that is not completed and complete it
                    foreach (var mission in m_CurrentStar.Missions)
                    {
                        if (!mission.Completed)
                        {
                            mission.Complete();
                            mission.UnlockNextMission();
                            break;
                        }
                    }

                    // or reset the star
                    if (m_CurrentStar.Missions.FirstOrDefault(m => !m.Completed) == null)
                        m_CurrentStar.Reset();

                    CreateMissionButtons();
                }
            }
        }
    }

    //---------------------------------------------------------------------------------------------
    public void Star_Click(Star star)
    {
        // Clicks on locked stars are ignored.
        if (star.Locked)
            return;

        m_CurrentStar = star;
        // Both coroutines are stopped by name before the open starts, so a close still waiting
        // cannot null m_CurrentStar afterwards, and a repeat click restarts the open.
        StopCoroutine("Co_CloseStar");
        StopCoroutine("Co_OpenStar");
        StartCoroutine("Co_OpenStar");
    }

    //---------------------------------------------------------------------------------------------
    public void MissionCallout_Click(MissionButton missionButton, Mission mission)
    {
        if (mission.Locked)
            return;
    
        // Opening one callout closes any other open callout, so at most one stays open; closing
        // snaps to the final frame.
        if (missionButton.CalloutOpen)
        {
            missionButton.CalloutOpen = false;
            missionButton.Callout.GetComponent<Animator>().Play("callout_close", 0, 1f);
        }
        else
        {
            missionButton.CalloutOpen = true;
            missionButton.Callout.GetComponent<Animator>().Play("callout_open");

            foreach (var button in m_MissionButtons)
            {
                if (button != missionButton && button.CalloutOpen)
                {
                    button.CalloutOpen = false;
                    button.Callout.GetComponent<Animator>().Play("callout_close", 0, 1f);
                }
            }
        }
    }

    //---------------------------------------------------------------------------------------------
    public void MissionStart_Click(MissionButton missionButton, Mission mission)
    {
        // A locked mission cannot be started even if its callout is reachable.
        if (mission.Locked)
            return;

        StartMission(mission);
    }

    //---------------------------------------------------------------------------------------------
    public void StartMission(Mission mission)
    {
        // The mission is stored on Core before the transitions begin, so it is set by the time
        // LoadMission runs.
        Core.Instance.CurrentMission = mission;

        HudPage hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        hudPage.SetupMapTransition();
        hudPage.TransitionOut();
        TransitionOut();

        // The handler detaches itself when it runs, so a later out transition of this page does
        // not load a mission again.
        TransitionOutEnd += LoadMission_TransitionOutEnd;
    }

    //---------------------------------------------------------------------------------------------
    private void LoadMission_TransitionOutEnd(Page page)
    {
        TransitionOutEnd -= LoadMission_TransitionOutEnd;
        Core.Instance.LoadMission();
    }

    //---------------------------------------------------------------------------------------------
    public void Back_Click()
    {
        Debug.Log(string.Format("Back clicked"));
        StopCoroutine("Co_CloseStar");
        StopCoroutine("Co_OpenStar");
        StartCoroutine("Co_CloseStar");
    }

    //---------------------------------------------------------------------------------------------
    private IEnumerator Co_OpenStar()
    {
        // Input is off during the 1.1 second wait that covers the three open animations, and
        // mission buttons are created only after it.
        PageSet.InputEnabled = false;
        Animator mapPageAnimator = GetComponent<Animator>();
        Animator map3dPageAnimator = PageSet.GetPage<Map3dPage>().GetComponent<Animator>();
        Animator starMapAnimator = m_CurrentStar.StarMap.GetComponent<Animator>();

        mapPageAnimator.SetTrigger("Open");
        map3dPageAnimator.SetTrigger("Open");
        starMapAnimator.SetTrigger("Open");

        yield return new WaitForSeconds(1.1f);
        PageSet.InputEnabled = true;

        BackButton.gameObject.SetActive(true);

        CreateMissionButtons();
    }

    //---------------------------------------------------------------------------------------------
    private IEnumerator Co_CloseStar()
    {
        PageSet.InputEnabled = false;
        // Mission buttons are removed before the close animation begins.
        DestroyMissionButtons();

        Animator mapPageAnimator = GetComponent<Animator>();
        Animator map3dPageAnimator = PageSet.GetPage<Map3dPage>().GetComponent<Animator>();
        Animator starMapAnimator = m_CurrentStar.StarMap.GetComponent<Animator>();

        mapPageAnimator.SetTrigger("Close");
        map3dPageAnimator.SetTrigger("Close");
        starMapAnimator.SetTrigger("Close");

        yield return new WaitForSeconds(1.1f);
        // m_CurrentStar stays set through the wait; clearing it afterwards makes the next Show
        // start in the closed view.
        m_CurrentStar = null;
        PageSet.InputEnabled = true;

        BackButton.gameObject.SetActive(false);
    }
}

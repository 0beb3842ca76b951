/*
 * Runs a help screen with four tab objects. Each tab button activates its own tab and deactivates
 * the other three, so only one tab shows at a time. The Back button and the back key both go
 * through OnBack, which goes to the pause dialog. Awake wires the buttons, opens the Overview tab
 * and adds a fade transition.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpPage : TransitionPage
{
    public GameObject OverviewTab;
    public GameObject BamTab;
    public GameObject EatingTab;
    public GameObject SeedingTab;
    public Button Back;
    public Button OverviewButton;
    public Button BamButton;
    public Button EatingButton;
    public Button SeedingButton;

    protected override void Awake()
    {
        base.Awake();
        // The back key is enabled here, and the Back button reaches the same OnBack through
        // Back_Click.
        EnableBackKey = true;
        Back.onClick.AddListener(Back_Click);
        OverviewButton.onClick.AddListener(Overview_Click);
        BamButton.onClick.AddListener(Bam_Click);
        EatingButton.onClick.AddListener(Eating_Click);
        SeedingButton.onClick.AddListener(Seeding_Click);

        // Overview is selected once, in Awake. Show does not reset the tab, so the page reopens on
        // the last tab viewed.
        Overview_Click();

        PageTransition.Add(TransitionType.Fade, transform, true, true);
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    protected override void OnBack()
    {
        TransitionToDialog<PausePage>(true);
    }

    public void Back_Click()
    {
        OnBack();
    }

    public void Overview_Click()
    {
        OverviewTab.SetActive(true);
        BamTab.SetActive(false);
        EatingTab.SetActive(false);
        SeedingTab.SetActive(false);
    }

    public void Bam_Click()
    {
        OverviewTab.SetActive(false);
        BamTab.SetActive(true);
        EatingTab.SetActive(false);
        SeedingTab.SetActive(false);
    }

    public void Eating_Click()
    {
        OverviewTab.SetActive(false);
        BamTab.SetActive(false);
        EatingTab.SetActive(true);
        SeedingTab.SetActive(false);
    }

    public void Seeding_Click()
    {
        OverviewTab.SetActive(false);
        BamTab.SetActive(false);
        EatingTab.SetActive(false);
        SeedingTab.SetActive(true);
    }
}

/*
 * Summary page for the quick-sort round. On Show it copies the current stage's correct, incorrect
 * and remaining counts into its text fields and pushes the 3D summary page. Continue transitions
 * both pages off the stack.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using I2.Loc;


public class QuickSortSummaryPage : TransitionPage
{
    public Button   Continue;
    public Text     TotalCorrect;
    public Text     TotalIncorrect;
    public Text     MenuItemsRemaining;
    
    protected override void Awake()
    {
        base.Awake();
        Continue.onClick.AddListener(Continue_Click);

        PageTransition.Add(TransitionType.RightToLeft, transform, true, true);
    }

    public override void Show()
    {
        base.Show();

        // Meant to be shown while a QuickSortStage is current; the as cast gives null for any
        // other stage.
        var quickSortStage = Core.Instance.CurrentLevel.CurrentStage as QuickSortStage;
        TotalCorrect.text = quickSortStage.TotalCorrect.ToString();
        TotalIncorrect.text = quickSortStage.TotalIncorrect.ToString();
        MenuItemsRemaining.text = quickSortStage.MenuItemsRemaining.ToString();

        var quicksort3dPage = Core.Instance.PageSet.GetPage<QuickSortSummary3dPage>();
        // The 3D page is pushed after this page is shown, so it sits above it on the stack.
        quicksort3dPage.Push();
    }

    public void Continue_Click()
    {
        TransitionToPop();
        
        // Show pushed the 3D page, so Continue pops it as well.
        var quicksort3dPage = Core.Instance.PageSet.GetPage<QuickSortSummary3dPage>();
        quicksort3dPage.TransitionToPop();
    }
}

/*
 * Page that slides in and out right to left; QuickSortSummaryPage pushes it and pops it along with
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using I2.Loc;


public class QuickSortSummary3dPage : TransitionPage
{
    protected override void Awake()
    {
        base.Awake();

        PageTransition.Add(TransitionType.RightToLeft, transform, true, true);
    }
}

/*
 * Page that brings the sorting container in from the offscreen mark to the onscreen mark and back
 * out again. Its in and out transitions are each set to half a second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using I2.Loc;


public class QuickSort3dPage : TransitionPage
{
    public GameObject   SortingContainer;
    public Transform    OnscreenMark;
    public Transform    OffscreenMark;
    
    protected override void Awake()
    {
        base.Awake();

        PageTransition.InLength = 0.5f;
        PageTransition.OutLength = 0.5f;

        // Three transforms give the container's start, shown and end positions for the page
        // transition.
        var posOffscreen = new TransitionTransform(OffscreenMark, 1.0f);
        var posOnscreen = new TransitionTransform(OnscreenMark, 1.0f);
        // A separate end transform at the offscreen mark, so the container leaves toward where it
        // came from.
        var endPos = new TransitionTransform(OffscreenMark, 1.0f);

        PageTransition.Add(SortingContainer.transform, posOffscreen, posOnscreen, endPos);
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }   
}

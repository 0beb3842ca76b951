/*
 * Page that fades in and out and transitions itself off the page stack when Back is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using I2.Loc;


public class PrivacyPage : TransitionPage
{
    public Button   Back;
    
    protected override void Awake()
    {
        base.Awake();
        // The listener is added in Awake, so it is attached once for the page's lifetime.
        Back.onClick.AddListener(Back_Click);
        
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

    public void Back_Click()
    {
        TransitionToPop();
    }   
}

/*
 * Fading page whose Exit button transitions it off the stack; hiding the page quits the
 * application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using I2.Loc;


public class RealsenseMissingPage : TransitionPage 
{
    public Button   Exit;
    
    protected override void Awake()
    {
        base.Awake();
        Exit.onClick.AddListener(Exit_Click);

        PageTransition.Add(TransitionType.Fade, transform, true, true);
    }
    
    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();

        // Quit runs on every Hide, whatever caused the page to hide.
        Application.Quit();
    }

    public void Exit_Click()
    {
        TransitionToPop();
    }
}

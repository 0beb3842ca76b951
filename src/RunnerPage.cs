using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using I2.Loc;


public class RunnerPage : TransitionPage
{
    public override void Show()
    {
        // All children are hidden on both show and hide; the stage turns on the ones it needs.
        base.Show();

        // Hide all children (stage controls them)
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    public override void Hide()
    {
        base.Hide();

        // Hide all children (stage controls them)
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }

}

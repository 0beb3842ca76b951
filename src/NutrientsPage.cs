/*
 * Sets the nutrients page transition: the left panel slides from the left and the right panel from
 * the right, each over half a second, using children found by name.
 */
using UnityEngine;
using UnityEngine.UI;



public class NutrientsPage : TransitionPage
{
    public NutrientsPage()
    {
    }

    //---------------------------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        PageTransition.InLength = 0.5f;
        PageTransition.OutLength = 0.5f;
        PageTransition.Add(TransitionType.Left, transform.FindChild("Nutrients Left"), true, true);
        PageTransition.Add(TransitionType.Right, transform.FindChild("Nutrients Right"), true, true);
    }
}

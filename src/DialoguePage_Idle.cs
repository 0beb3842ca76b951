using UnityEngine;

public class DialoguePage_Idle : StateMachineBehaviour
{
    // OnStateEnter is called when entering a state
    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Entering the idle state moves dialogue forward, but only while a DialoguePage is the top
        // page.
        DialoguePage dialoguePage = Core.Instance.PageSet.CurrentPage as DialoguePage;
        if (dialoguePage != null)
        {
            dialoguePage.NextLine();
        }
    }

    // OnStateExit is called when exiting a state
    override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit
    override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}

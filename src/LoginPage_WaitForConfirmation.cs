/*
 * Animator state behaviour that tells the login page to finish once the confirmation state is
 * left, so the page pops when that animation state ends.
 */
using UnityEngine;

public class LoginPage_WaitForConfirmation : StateMachineBehaviour 
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        LoginPage page = Core.Instance.PageSet.GetPage<LoginPage>();
        page.ConfirmationComplete();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}

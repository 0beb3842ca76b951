/*
 * Animator state behaviour that starts waiting for the typed name each time this state is entered;
 * exit and update do nothing.
 */
using UnityEngine;

public class LoginPage_WaitForRegistration : StateMachineBehaviour 
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        LoginPage page = Core.Instance.PageSet.GetPage<LoginPage>();
        page.WaitForRegistration();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}

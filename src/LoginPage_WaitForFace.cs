/*
 * Animator state behaviour that starts the login page's face search each time this state is
 * entered; exit and update do nothing.
 */
using UnityEngine;

public class LoginPage_WaitForFace : StateMachineBehaviour 
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        LoginPage page = Core.Instance.PageSet.GetPage<LoginPage>();
        page.WaitForFace();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}

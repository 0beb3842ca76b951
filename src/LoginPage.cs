/*
 * Drives the login flow through Animator states: WaitForFace tracks a camera face until a user id
 * is known, then either selects the existing user or creates one and fires animation triggers.
 * WaitForRegistration waits for a non-empty name and a Submit click before saving it, and
 * ConfirmationComplete pops the page. Coroutines are started by name so that Hide can stop them by
 * name, and Hide also pauses face tracking and clears the button listeners. Users are looked up
 * and stored through Core, which also holds the sensor state these coroutines switch on and off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class LoginPage : TransitionPage 
{
    // Public 

    public Button SubmitRegistration;
    public InputField UserNameRegistration;
    public Text UserNameConfirmation;

    public float RecognitionDelay = 2.0f;


    public override void Show()
    {
        base.Show();

        UserNameRegistration.text = string.Empty;
    }

    public override void Hide()
    {
        base.Hide();

        Core.Instance.RealSense.FacePaused = true;
        Core.Instance.RealSense.EnableUserSearch = false;
        Core.Instance.PageSet.GetPage<FovWarningPage>().StayVisible = false;
        SubmitRegistration.onClick.RemoveAllListeners();

        // StopCoroutine with a string only stops coroutines started with the string overload,
        // which is why every coroutine here is started by name.
        StopCoroutine("Co_Login");
        StopCoroutine("Co_WaitForFace");
        StopCoroutine("Co_WaitForRegistration");
    }


    public void WaitForFace()
    {
        // Stopping first keeps only one face search running if the state is entered again.
        StopCoroutine("Co_WaitForFace");
        StartCoroutine("Co_WaitForFace");
    }

    IEnumerator Co_WaitForFace()
    {       
        Core.Instance.RealSense.ClearCurrentUserId();
        Core.Instance.RealSense.FacePaused = false;
        Core.Instance.PageSet.GetPage<FovWarningPage>().StayVisible = true;

        // The one-second pause before searching starts lets the warning page and tracker settle;
        // search is enabled only afterwards.
        yield return new WaitForSeconds(1.0f);

        Debug.Log("Searching for face...");
        Core.Instance.RealSense.EnableUserSearch = true;

        float elapsedWaitTime = 0.0f;
        while (true)
        {
            // In debugging mode Space skips the wait, so the user id may still be zero or negative
            // below.
            if (Core.Instance.EnableDebugging && Input.GetKeyDown(KeyCode.Space))
                break;

            if (Core.Instance.RealSense.CurrentUserId > 0)
                break;

            // The face must stay detected for RecognitionDelay seconds in a row; any frame without
            // a face restarts the count, e.g. 1.5 s, a lost frame, then 2 s more triggers
            // registration.
            if(Core.Instance.RealSense.FaceDetected)
            {
                elapsedWaitTime += Time.deltaTime;
                if(elapsedWaitTime >= RecognitionDelay)
                {
                    Core.Instance.RealSense.RegisterUser = true;
                }
            }
            else
            {
                elapsedWaitTime = 0.0f;
            }            
            yield return null;
        }

        Core.Instance.RealSense.EnableUserSearch = false;
        Core.Instance.RealSense.FacePaused = true;
        Core.Instance.PageSet.GetPage<FovWarningPage>().StayVisible = false;

        Animator anim = GetComponent<Animator>();

        int userId = Core.Instance.RealSense.CurrentUserId;
        // A negative id is mapped to int.MaxValue, so a skipped search still yields a usable user
        // slot.
        if (userId < 0)
        {
            userId = int.MaxValue;
        }

        if (Core.Instance.UserExists(userId) == true)
        {
            Core.Instance.SetActiveUser(userId);
            UserNameConfirmation.text = Core.Instance.UserName;
            anim.SetTrigger("ExistingUser");
        }
        else
        {
            Core.Instance.ConfigureUser(userId, "Unknown Player");
            Core.Instance.SetActiveUser(userId);
            anim.SetTrigger("NewUser");
        }

        anim.SetTrigger("FaceFound");
    }


    public void WaitForRegistration()
    {
        StopCoroutine("Co_WaitForRegistration");
        SubmitRegistration.onClick.RemoveAllListeners();
        StartCoroutine("Co_WaitForRegistration");
    }

    IEnumerator Co_WaitForRegistration()
    {
        Debug.Log("Waiting for registration...");

        int clickCount = 0;
        // A click counts even while the name is being edited; only the count matters to the loop.
        UnityAction clickListener = new UnityAction(() => { clickCount++; });
        
        SubmitRegistration.onClick.AddListener(clickListener);

        string userName = null;
        // Ends at the first check that has seen a click and a non-empty name read in the previous
        // frame.
        while (clickCount == 0 || string.IsNullOrEmpty(userName))
        {
            userName = UserNameRegistration.text;

            // The button is only clickable while the name field holds text.
            SubmitRegistration.interactable = string.IsNullOrEmpty(userName) == false;

            yield return null;
        }

        // Stores the typed name for the user selected during the face step.
        Core.Instance.ConfigureUser(Core.Instance.UserId, userName);
        UserNameConfirmation.text = Core.Instance.UserName;

        SubmitRegistration.onClick.RemoveAllListeners();
        Animator anim = GetComponent<Animator>();
        anim.SetTrigger("RegistrationComplete");
    }

    public void ConfirmationComplete()
    {
        Debug.Log("Confirmation complete...");
        TransitionToPop();
    }
}

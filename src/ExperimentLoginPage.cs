using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Collects a user name and a day choice, then pops itself once both are given.
/// </summary>
public class ExperimentLoginPage : TransitionPage
{
    public InputField UserName;
    public Button PlayDay1;
    public Button PlayDay2;

    // Hold over Kinect status from before page appeared
    private bool m_Save_UseKinect;

    protected override void Awake()
    {
        base.Awake();

        PageTransition.Add(TransitionType.RightToLeft, transform, true, true);
    }

    public override void Show()
    {
        base.Show();

        // Kinect input is switched off while the page is up. Hide restores the saved setting, so
        // Show and Hide must stay paired.
        m_Save_UseKinect = CylavelKinect2.Instance.UseKinect;
        CylavelKinect2.Instance.UseKinect = false;

        UserName.text = string.Empty;

        StopCoroutine("Co_WaitForRegistration");
        StartCoroutine("Co_WaitForRegistration");
    }

    public override void Hide()
    {
        base.Hide();

        CylavelKinect2.Instance.UseKinect = m_Save_UseKinect;

        StopCoroutine("Co_WaitForRegistration");
        PlayDay1.onClick.RemoveAllListeners();
        PlayDay2.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Click listeners are added here and removed when registration finishes or the page hides. The loop exits
    /// only after a click while the name is non-empty, and the buttons stay disabled while the name
    /// is empty.
    /// </summary>
    private IEnumerator Co_WaitForRegistration()
    {
        Debug.Log("Waiting for registration...");
        int clickCount = 0;
        UnityAction day1ClickListener = () => { Core.Instance.SetupDay1(); clickCount++; };
        UnityAction day2ClickListener = () => { Core.Instance.SetupDay2(); clickCount++; };

        PlayDay1.onClick.AddListener(day1ClickListener);
        PlayDay2.onClick.AddListener(day2ClickListener);

        string userName = null;
        while (clickCount == 0 || string.IsNullOrEmpty(userName))
        {
            userName = UserName.text;
            PlayDay1.interactable = !string.IsNullOrEmpty(userName);
            PlayDay2.interactable = !string.IsNullOrEmpty(userName);
            yield return null;
        }

        // SetupDay1 or SetupDay2 has already run inside the click listener before the user is
        // configured.
        Core.Instance.ConfigureUser(0, userName);

        PlayDay1.onClick.RemoveAllListeners();
        PlayDay2.onClick.RemoveAllListeners();

        TransitionToPop();
    }
}

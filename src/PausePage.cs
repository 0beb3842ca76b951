/*
 * Pause dialog that pauses the game while shown and restores the input cursor setting when hidden.
 * Opening help hides this page for a while; m_ShowingHelpPage makes that Hide and the next Show
 * skip the pause and cursor steps, so the game stays paused and the saved cursor state is kept.
 * Quit plays the out animation, pops the page, unpauses, and loads the UI from the map level or
 * the map from any other level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PausePage : TransitionPage
{
    public Button Resume;
    public Button Help;
    public Button QuitLevel;
    public Button ExitGame;

    /// <summary>
    /// Set by Help_Click and cleared by the next Show, so it covers one hide and show pair.
    /// </summary>
    bool m_ShowingHelpPage;
    /// <summary>
    /// Cursor setting saved when pausing and restored on Hide.
    /// </summary>
    bool m_EnableCursorState = true;

    public PausePage()
    {
    }

    //---------------------------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();
        EnableBackKey = true;
        Resume.onClick.AddListener(Resume_Click);
        Help.onClick.AddListener(Help_Click);
        QuitLevel.onClick.AddListener(QuitLevel_Click);
        ExitGame.onClick.AddListener(ExitGame_Click);

        Animator animator = GetComponent<Animator>();
        // The Open and Close animator transition is added only when the page has an enabled
        // animator.
        if (animator != null && animator.enabled)
            PageTransition.Add(GetComponent<Animator>(), "Open", "Close");
    }

    //-----------------------------------------------------------------------------------------
    public override void Show()
    {
        base.Show();

        // Only disable input if not showing the help page
        if (!m_ShowingHelpPage)
        {
            Core.Instance.Paused = true;
            m_EnableCursorState = CylavelKinect2InputModule.Instance.EnableCursor;
        }

        // Otherwise reset the bool
        else
        {
            m_ShowingHelpPage = false;
        }
    }

    //-----------------------------------------------------------------------------------------
    public override void Hide()
    {
        base.Hide();

        // Only enable input if not showing the help page
        if (!m_ShowingHelpPage)
        {
            Core.Instance.Paused = false;
            CylavelKinect2InputModule.Instance.EnableCursor = m_EnableCursorState;
        }
    }

    //--------------------------------------------------------
    protected override void OnBack()
    {
        base.OnBack();
    }

    //--------------------------------------------------------
    public void Resume_Click()
    {
        OnBack();
    }

    public void Help_Click()
    {
        m_ShowingHelpPage = true;

        TransitionToDialog<HelpPage>(true);
    }

    public void QuitLevel_Click()
    {
        StartCoroutine("Co_QuitLevel");
    }

    IEnumerator Co_QuitLevel()
    {
        // Waits for the out animation to finish before popping, unpausing and loading.
        yield return StartCoroutine(PageTransition.AnimateOutEnumerator());
        Pop();
        Core.Instance.Paused = false;

        if (Core.Instance.CurrentLevel is MapLevel)
            Core.Instance.LoadUI();
        else
            Core.Instance.LoadMap();
    }

    public void ExitGame_Click()
    {
        Application.Quit();
    }


}

using System.Collections;
using UnityEngine;

/// <summary>
/// A page that plays its PageTransition when it comes up (Show) and on request. The end events
/// are raised after the transition, and their handlers may push or pop pages: a page leaving by
/// TransitionToPop is already out of the stack when its TransitionOutEnd is raised. Starting a
/// transition stops the one that is running. Everything runs on unscaled time.
/// </summary>
public class TransitionPage : Page
{
    public event PageEventHandler TransitionInEnd;
    public event PageEventHandler TransitionOutEnd;

    private PageTransition m_PageTransition = new PageTransition();
    /// <summary>
    /// Counts the transitions started; a running transition stops once a newer one has started.
    /// </summary>
    private int m_Transition;
    private int m_ShownFrame = -1;

    public PageTransition PageTransition
    {
        get
        {
            return m_PageTransition;
        }
        protected set
        {
            m_PageTransition = value;
        }
    }

    public override void Show()
    {
        base.Show();
        m_ShownFrame = Time.frameCount;
        TransitionIn();
    }

    protected override void Update()
    {
        base.Update();

        // The key press that brought the page up does not also take it down.
        if (EnableBackKey && Time.frameCount != m_ShownFrame && PageSet != null && PageSet.CurrentPage == this && Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
        }
    }

    //---------------------------------------------------------------------------------------------
    public void TransitionIn()
    {
        StartTransition(true, false, null);
    }

    public void TransitionOut()
    {
        StartTransition(false, false, null);
    }

    /// <summary>
    /// Transitions out, then takes this page out of the stack.
    /// </summary>
    public void TransitionToPop()
    {
        StartTransition(false, true, null);
    }

    /// <summary>
    /// Transitions out, then takes this page out of the stack if pop is set, and pushes the page
    /// of type T as a dialog.
    /// </summary>
    public void TransitionToDialog<T>(bool pop) where T : Page
    {
        StartTransition(false, pop, PageSet.GetPage<T>());
    }

    /// <summary>
    /// Pushes the page and waits until it is out of the stack.
    /// </summary>
    public IEnumerator ShowPageEnumerator()
    {
        Push();
        while (PageSet.Stack.Contains(this))
        {
            yield return null;
        }
    }

    //---------------------------------------------------------------------------------------------
    /// <summary>
    /// Raises TransitionInEnd.
    /// </summary>
    protected virtual void OnTransitionInEnd()
    {
        if (TransitionInEnd != null)
        {
            TransitionInEnd(this);
        }
    }

    /// <summary>
    /// The back key (Escape) on the top page while EnableBackKey is set.
    /// </summary>
    protected virtual void OnBack()
    {
        TransitionToPop();
    }

    protected IEnumerator WaitForUnscaledSecondsEnumerator(float seconds)
    {
        for (float elapsed = 0f; elapsed < seconds; elapsed += Time.unscaledDeltaTime)
        {
            yield return null;
        }
    }

    //---------------------------------------------------------------------------------------------
    private void StartTransition(bool transitionIn, bool pop, Page next)
    {
        int transition = ++m_Transition;
        // A page that is not up cannot run a coroutine, so it ends its transition at once.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Co_Transition(transition, transitionIn, pop, next));
        }
        else
        {
            EndTransition(transitionIn, pop, next);
        }
    }

    private IEnumerator Co_Transition(int transition, bool transitionIn, bool pop, Page next)
    {
        IEnumerator animation = transitionIn ? m_PageTransition.AnimateInEnumerator() : m_PageTransition.AnimateOutEnumerator();
        while (animation.MoveNext())
        {
            yield return animation.Current;
            if (transition != m_Transition)
            {
                yield break;
            }
        }

        EndTransition(transitionIn, pop, next);
    }

    private void EndTransition(bool transitionIn, bool pop, Page next)
    {
        if (transitionIn)
        {
            OnTransitionInEnd();
            return;
        }

        if (pop)
        {
            PageSet.Remove(this);
        }
        if (next != null)
        {
            next.PushDialog();
        }
        if (TransitionOutEnd != null)
        {
            TransitionOutEnd(this);
        }
    }
}

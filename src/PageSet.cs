using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stack of pages. Every Page below this object belongs to the set, and a page's GameObject is
/// active while the page is up and inactive otherwise.
/// - Push puts a page on top of the stack, PushDialog puts it on top as a dialog. A page that is
///   already in the stack is first taken out of its old place, so it is never in the stack twice;
///   pushing the top page again changes nothing.
/// - A page is up while every page above it is a dialog, or always (while in the stack) when it
///   has StayActiveInStack. So a dialog leaves the pages under it up, and a plain page takes down
///   the pages under it that do not stay active; they come back when the pages above are popped.
/// - A page is activated and then shown (Show) when it comes up, and hidden (Hide) and then
///   deactivated when it goes down.
/// - Input (Page.EnableInput) is on for the pages that have no dialog above them and off for the
///   others. Setting InputEnabled to false also turns it off for the pages that are in the stack at
///   that moment, until it is set back to true; pages pushed meanwhile take input as usual (a pause
///   dialog or a summary opened while the screen below is locked).
/// </summary>
public class PageSet : MonoBehaviour
{
    private List<Page> m_Pages;
    private List<Page> m_Stack = new List<Page>();
    /// <summary>
    /// The pages that are up, in the order they came up.
    /// </summary>
    private List<Page> m_Up = new List<Page>();
    private bool m_InputEnabled = true;
    private List<Page> m_Locked = new List<Page>();

    protected virtual void Awake()
    {
        InitPages();
    }

    /// <summary>
    /// The top page, or null when the stack is empty.
    /// </summary>
    public Page CurrentPage
    {
        get
        {
            return m_Stack.Count > 0 ? m_Stack[m_Stack.Count - 1] : null;
        }
    }

    /// <summary>
    /// The pages in the stack, bottom to top.
    /// </summary>
    public IList<Page> Stack
    {
        get
        {
            return m_Stack.AsReadOnly();
        }
    }

    /// <summary>
    /// While false, the pages that were in the stack when it was set take no input.
    /// </summary>
    public bool InputEnabled
    {
        get
        {
            return m_InputEnabled;
        }
        set
        {
            if (value != m_InputEnabled)
            {
                m_InputEnabled = value;
                m_Locked = value ? new List<Page>() : new List<Page>(m_Stack);
                Refresh();
            }
        }
    }

    public T GetPage<T>() where T : Page
    {
        foreach (Page page in InitPages())
        {
            if (page is T)
            {
                return (T)page;
            }
        }

        return null;
    }

    /// <summary>
    /// The page whose object or class has this name, or null if there is none.
    /// </summary>
    public Page GetPage(string name)
    {
        return InitPages().Find(page => page.name == name || page.GetType().Name == name);
    }

    public void Push(Page page)
    {
        Place(page, false);
    }

    public void PushDialog(Page page)
    {
        Place(page, true);
    }

    public void Pop()
    {
        if (m_Stack.Count > 0)
        {
            m_Stack.RemoveAt(m_Stack.Count - 1);
            Refresh();
        }
    }

    public void PopAll()
    {
        // Everything goes down at once, the most recently shown page first.
        m_Stack.Clear();
        Refresh();
    }

    /// <summary>
    /// Takes the page out of the stack wherever it is (TransitionPage.TransitionToPop).
    /// </summary>
    internal void Remove(Page page)
    {
        if (m_Stack.Remove(page))
        {
            Refresh();
        }
    }

    //---------------------------------------------------------------------------------------------
    private List<Page> InitPages()
    {
        // Done once, in Awake or at the first call that comes before it. Every page starts down.
        if (m_Pages == null)
        {
            m_Pages = new List<Page>(GetComponentsInChildren<Page>(true));
            foreach (Page page in m_Pages)
            {
                page.PageSet = this;
                page.gameObject.SetActive(false);
            }
        }

        return m_Pages;
    }

    private void Place(Page page, bool dialog)
    {
        InitPages();
        m_Stack.Remove(page);
        page.AsDialog = dialog;
        m_Stack.Add(page);
        Refresh();
    }

    private bool IsUp(Page page)
    {
        int index = m_Stack.IndexOf(page);
        if (index < 0)
        {
            return false;
        }

        for (int i = index + 1; i < m_Stack.Count && !page.StayActiveInStack; i++)
        {
            if (!m_Stack[i].AsDialog)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Brings the pages' state in line with the stack. Show and Hide may push or pop pages
    /// themselves, so one page is changed at a time and the stack is read again after each.
    /// </summary>
    private void Refresh()
    {
        while (true)
        {
            Page page = m_Up.FindLast(p => !IsUp(p));
            if (page != null)
            {
                m_Up.Remove(page);
                try
                {
                    page.Hide();
                }
                finally
                {
                    page.gameObject.SetActive(false);
                }
                continue;
            }

            page = m_Stack.Find(p => IsUp(p) && !m_Up.Contains(p));
            if (page == null)
            {
                break;
            }

            m_Up.Add(page);
            page.gameObject.SetActive(true);
            page.Show();
        }

        bool input = true;
        for (int i = m_Stack.Count - 1; i >= 0; i--)
        {
            m_Stack[i].EnableInput = input && !m_Locked.Contains(m_Stack[i]);
            input = input && !m_Stack[i].AsDialog;
        }
    }
}

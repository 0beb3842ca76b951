/*
 * Base component for a UI page handled by a PageSet. Push, PushDialog and Pop forward to the
 * assigned set, while Show and Hide only raise the Shown and Hidden delegates. PageSet must be
 * assigned before any stack call, because those calls use it directly. Input enabling goes through
 * an optional CanvasGroup on the same object.
 */
using UnityEngine;

public class Page : MonoBehaviour
{
    public PageEventHandler Shown;
    public PageEventHandler Hidden;

    public bool StayActiveInStack;

    private PageSet m_PageSet;
    private bool m_AsDialog = false;
    private bool m_EnableBackKey = false;

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {

    }

    public PageSet PageSet
    {
        get
        {
            return m_PageSet;
        }
        set
        {
            m_PageSet = value;
        }
    }

    public bool AsDialog
    {
        get
        {
            return m_AsDialog;
        }
        set
        {
            m_AsDialog = value;
        }
    }

    public bool EnableBackKey
    {
        get
        {
            return m_EnableBackKey;
        }
        set
        {
            m_EnableBackKey = value;
        }
    }

    public bool EnableInput
    {
        get
        {
            CanvasGroup cg = GetComponent<CanvasGroup>();
            // Without a CanvasGroup the page reports input as enabled, and the setter changes
            // nothing.
            if (cg != null)
            {
                return cg.interactable;
            }

            return true;
        }
        set
        {
            CanvasGroup cg = GetComponent<CanvasGroup>();
            if (cg != null)
            {
                cg.interactable = value;
                // Clearing blocksRaycasts along with interactable lets UI raycasts pass through
                // the page to whatever lies behind it.
                cg.blocksRaycasts = value;
            }
        }
    }

    public virtual string FriendlyName
    {
        get
        {
            // Strips a trailing "Page" with a case-sensitive match, e.g. an object named
            // "SettingsPage" gives "Settings".
            if (name.EndsWith("Page"))
            {
                return name.Remove(name.Length - 4, 4);
            }

            return name;
        }
    }

    public void SetLayers(GameObject go, int layer)
    {
        // Passing true includes inactive children, and the result holds go's own transform too, so
        // the root gets the layer as well.
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = layer;
        }
    }

    public virtual void PushDialog()
    {
        m_PageSet.PushDialog(this);
    }
    
    public virtual void Push()
    {
        m_PageSet.Push(this);
    }

    public virtual void Pop()
    {
        // Only the set's current page pops; from any other page the call does nothing.
        if (m_PageSet.CurrentPage != this)
        {
            return;
        }

        m_PageSet.Pop();
    }
    
    public virtual void Show()
    {
        if (Shown != null)
        {
            Shown(this);
        }
    }

    public virtual void Hide()
    {
        if (Hidden != null)
        {
            Hidden(this);
        }
    }


    protected virtual void Update()
    {
    }
}

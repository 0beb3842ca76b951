/*
 * On-screen hand cursor with a hover-to-select timer. StartHover records a target and a duration.
 * Update then fades the progress images in over ProgressFadeTime, fills them over the remaining
 * time and calls EndHover when the timer reaches the duration, which raises HoverComplete. Calling
 * EndHover earlier, or calling CancelHover, raises HoverCanceled instead. Either way the target is
 * cleared and the progress images are hidden, and Update then fades their alpha back toward zero.
 * Setting CursorState shows the image that matches the state.
 */
using UnityEngine;
using UnityEngine.UI;

public delegate void CursorEventHandler (Cursor cursor);

public class Cursor: MonoBehaviour
{
    [HideInInspector]
    public Vector2 HandPosition;

    private CursorState m_CursorState = CursorState.Open;
    private TandemState m_TandemState;

    public float CursorDistance = 7.0f;
    public float ProgressFadeTime = 0.25f;
    public float TandemRadius = 1.5f;

    private Component m_HoverTarget;
    /// <summary>
    /// A value above zero means a hover is running; Update uses it as that flag.
    /// </summary>
    private float m_HoverDuration;
    private float m_HoverTimer;
    private bool m_ShowProgress = true;

    public event CursorEventHandler HoverComplete;
    public event CursorEventHandler HoverCanceled;

    private Image m_Open;
    private Image m_Closed;
    private Image m_Disabled;
    private Image m_ProgressBG;
    private Image m_ProgressFG;

    private void Awake()
    {
        // Each child must exist under exactly this name and carry an Image, or Awake throws.
        m_Open = transform.FindChild("Open").GetComponent<Image>();
        m_Closed = transform.FindChild("Closed").GetComponent<Image>();
        m_Disabled = transform.FindChild("Disabled").GetComponent<Image>();
        m_ProgressBG = transform.FindChild("Progress BG").GetComponent<Image>();
        m_ProgressFG = transform.FindChild("Progress FG").GetComponent<Image>();
    }

    private void Start()
    {
    }

    public CursorState CursorState
    {
        get
        {
            return m_CursorState;
        }
        set
        {
            m_CursorState = value;

            // All five images are hidden first, including the progress pair. Changing the state
            // during a hover therefore hides the ring, while the timer keeps running.
            m_Open.gameObject.SetActive(false);
            m_Closed.gameObject.SetActive(false);
            m_Disabled.gameObject.SetActive(false);
            m_ProgressBG.gameObject.SetActive(false);
            m_ProgressFG.gameObject.SetActive(false);

            if (m_CursorState == CursorState.Open)
            {
                m_Open.gameObject.SetActive(true);
            }
            else if (m_CursorState == CursorState.Closed)
            {
                m_Closed.gameObject.SetActive(true);
            }
            else if (m_CursorState == CursorState.Disabled)
            {
                m_Disabled.gameObject.SetActive(true);
            }
        }
    }

    public TandemState TandemState
    {
        get
        {
            return m_TandemState;
        }
        set
        {
            m_TandemState = value;
        }
    }

    private void Update()
    {
        if (m_HoverDuration > 0.0f)
        {
            if (m_ShowProgress)
            {
                // Example: with ProgressFadeTime 0.25 and a duration of 1.25, alpha rises from 0
                // to 1 over the first 0.25 s. After that, fillAmount is (timer − 0.25) / 1.0,
                // which reaches 1 at 1.25 s.
                float progressAlpha = (m_HoverTimer / ProgressFadeTime);
                if (progressAlpha < 1.0f)
                {
                    m_ProgressBG.color = new Color(m_ProgressBG.color.r, m_ProgressBG.color.g, m_ProgressBG.color.b, progressAlpha);
                    m_ProgressFG.color = m_ProgressBG.color;
                }
                else
                {
                    m_ProgressBG.color = new Color(m_ProgressBG.color.r, m_ProgressBG.color.g, m_ProgressBG.color.b, 1);
                    m_ProgressFG.color = m_ProgressBG.color;
                    m_ProgressFG.fillAmount = Mathf.Clamp((m_HoverTimer - ProgressFadeTime) / (m_HoverDuration - ProgressFadeTime), 0, 1);
                }
            }

            // The timer advances after drawing, so each frame shows the time reached in the
            // previous frame.
            m_HoverTimer += Time.deltaTime;
            if (m_HoverTimer >= m_HoverDuration)
            {
                EndHover();
            }
        }
        else if (m_ProgressFG.color.a > 0)
        {
            // Alpha drops by deltaTime / ProgressFadeTime each frame, so a full ring fades out in
            // 0.25 s. A later hover without progress starts from whatever alpha is left.
            float progressAlpha = Mathf.Clamp(m_ProgressBG.color.a - Time.deltaTime * (1 / ProgressFadeTime), 0, 1);
            m_ProgressBG.color = new Color(m_ProgressBG.color.r, m_ProgressBG.color.g, m_ProgressBG.color.b, progressAlpha);
            m_ProgressFG.color = m_ProgressBG.color;
        }
    }

    public Component HoverTarget
    {
        get
        {
            return m_HoverTarget;
        }
    }

    /// <summary>
    /// A duration of zero or less completes at once: the timer is already 0, which is at least the
    /// duration, so EndHover raises HoverComplete.
    /// </summary>
    public void StartHover (Component hoverTarget, float duration, bool showProgress)
    {
        m_HoverTarget = hoverTarget;
        m_HoverDuration = duration;
        m_HoverTimer = 0;
        m_ShowProgress = showProgress;

        m_ProgressBG.gameObject.SetActive(true);
        m_ProgressFG.gameObject.SetActive(true);
        m_ProgressFG.fillAmount = 0;

        Debug.Log("StartHover(" + hoverTarget + ")");

        if (m_HoverDuration <= 0.0f)
        {
            EndHover();
        }
    }

    public void EndHover()
    {
        // The event fires before the state is cleared, so handlers can still read HoverTarget.
        if (m_HoverTimer >= m_HoverDuration)
        {
            OnHoverComplete();
        }
        else
        {
            OnHoverCanceled();
        }
        // Setting the duration back to 0 ends Update's hover branch.
        m_HoverTarget = null;
        m_HoverDuration = 0;
        m_HoverTimer = 0;
        m_ProgressBG.gameObject.SetActive(false);
        m_ProgressFG.gameObject.SetActive(false);
    }

    /// <summary>
    /// This always raises HoverCanceled, no matter how far the timer has run, and it fires before
    /// HoverTarget is cleared.
    /// </summary>
    public void CancelHover()
    {
        OnHoverCanceled();
        m_HoverTarget = null;
        m_HoverDuration = 0;
        m_HoverTimer = 0;
        m_ProgressBG.gameObject.SetActive(false);
        m_ProgressFG.gameObject.SetActive(false);
    }

    private void OnHoverComplete()
    {
        if (HoverComplete != null)
        {
            HoverComplete(this);
        }
    }

    private void OnHoverCanceled()
    {
        if (HoverCanceled != null)
        {
            HoverCanceled(this);
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where a part of a page comes from when the page transitions in and goes to when it transitions
/// out: off the top, bottom, left or right of the screen, in from the right and out to the left
/// (RightToLeft), or a fade of the part's CanvasGroup.
/// </summary>
public enum TransitionType
{
    Top,
    Bottom,
    Left,
    Right,
    RightToLeft,
    Fade
}

/// <summary>
/// A pose for a part of a page: the position of a marker and a scale factor applied to the part's
/// own scale.
/// </summary>
public class TransitionTransform
{
    public Transform Transform;
    public float Scale;

    public TransitionTransform(Transform transform, float scale)
    {
        Transform = transform;
        Scale = scale;
    }
}

/// <summary>
/// The moves a TransitionPage plays when it transitions in and out. Each added part gets a step
/// that is called with t going from 0 to 1 over InLength (or OutLength) seconds of unscaled time,
/// so transitions also play while the game is paused. Moves are plain lerps.
/// </summary>
public class PageTransition
{
    public float InLength = 0.25f;
    public float OutLength = 0.25f;

    private List<System.Action<float>> m_In = new List<System.Action<float>>();
    private List<System.Action<float>> m_Out = new List<System.Action<float>>();

    /// <summary>
    /// Moves the part between its position now (its place on screen) and a place one screen width
    /// or height away, or fades it through its CanvasGroup; with no CanvasGroup a fade does nothing.
    /// </summary>
    public void Add(TransitionType type, Transform transform, bool transitionIn, bool transitionOut)
    {
        if (type == TransitionType.Fade)
        {
            CanvasGroup group = transform.GetComponent<CanvasGroup>();
            if (group != null && transitionIn)
            {
                m_In.Add(t => group.alpha = t);
            }
            if (group != null && transitionOut)
            {
                m_Out.Add(t => group.alpha = 1f - t);
            }
            return;
        }

        Vector3 onscreen = transform.localPosition;
        Vector3 offset;
        if (type == TransitionType.Top)
        {
            offset = new Vector3(0f, Screen.height, 0f);
        }
        else if (type == TransitionType.Bottom)
        {
            offset = new Vector3(0f, -Screen.height, 0f);
        }
        else if (type == TransitionType.Left)
        {
            offset = new Vector3(-Screen.width, 0f, 0f);
        }
        else
        {
            offset = new Vector3(Screen.width, 0f, 0f);
        }
        // RightToLeft comes in from the right and leaves to the left.
        Vector3 outOffset = type == TransitionType.RightToLeft ? -offset : offset;

        if (transitionIn)
        {
            m_In.Add(t => transform.localPosition = Vector3.Lerp(onscreen + offset, onscreen, t));
        }
        if (transitionOut)
        {
            m_Out.Add(t => transform.localPosition = Vector3.Lerp(onscreen, onscreen + outOffset, t));
        }
    }

    /// <summary>
    /// Moves the part from one marker to the onscreen marker when transitioning in, and from there
    /// to the out marker when transitioning out.
    /// </summary>
    public void Add(Transform transform, TransitionTransform from, TransitionTransform onscreen, TransitionTransform to)
    {
        Vector3 scale = transform.localScale;
        m_In.Add(t => Pose(transform, scale, from, onscreen, t));
        m_Out.Add(t => Pose(transform, scale, onscreen, to, t));
    }

    /// <summary>
    /// Plays one animator state at the start of the transition in and another at the start of the
    /// transition out.
    /// </summary>
    public void Add(Animator animator, string inState, string outState)
    {
        m_In.Add(t => { if (t == 0f) animator.Play(inState); });
        m_Out.Add(t => { if (t == 0f) animator.Play(outState); });
    }

    public IEnumerator AnimateInEnumerator()
    {
        return Animate(m_In, InLength);
    }

    public IEnumerator AnimateOutEnumerator()
    {
        return Animate(m_Out, OutLength);
    }

    //---------------------------------------------------------------------------------------------
    private static void Pose(Transform transform, Vector3 scale, TransitionTransform a, TransitionTransform b, float t)
    {
        // World positions, so the markers need not share the part's parent.
        transform.position = Vector3.Lerp(a.Transform.position, b.Transform.position, t);
        transform.localScale = scale * Mathf.Lerp(a.Scale, b.Scale, t);
    }

    private static IEnumerator Animate(List<System.Action<float>> steps, float length)
    {
        // The first pose is set at once, before the first frame goes by.
        float elapsed = 0f;
        Apply(steps, 0f);
        while (elapsed < length)
        {
            yield return null;
            elapsed += Time.unscaledDeltaTime;
            Apply(steps, Mathf.Min(1f, elapsed / length));
        }
        Apply(steps, 1f);
    }

    private static void Apply(List<System.Action<float>> steps, float t)
    {
        foreach (System.Action<float> step in steps)
        {
            step(t);
        }
    }
}

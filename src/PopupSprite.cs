/*
 * Animates a pooled sprite popup over Duration seconds. Setup places it at a local position,
 * resets scale to one and alpha to full, and can swap the sprite. Each Update then fades, moves
 * and scales it along its own curve, and frees it back to the pool once Duration has passed.
 * Alpha, translation and scale can each be switched off.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSprite : Popup
{
    public float    Duration = 1.0f;
    
    public Image    Image;
    
    public bool     AnimateAlpha = true;
    public bool     AnimateTranslation = true;
    public bool     AnimateScale = true;
    
    public Vector3  ScaleFrom = new Vector3(1.0f, 1.0f, 1.0f);
    public Vector3  ScaleTo = new Vector3(1.0f, 1.0f, 1.0f);
    
    public Vector3  TranslateFrom = new Vector3(0.0f, 0.0f, 0.0f);
    public Vector3  TranslateTo = new Vector3(0.0f, 100.0f, 0.0f);

    public float    AlphaFrom = 1.0f;
    public float    AlphaTo;

    public AnimationCurve   PositionCurve = new AnimationCurve(
        new Keyframe(0.0f, 0.0f, 0.0f, 0.0f),
        new Keyframe(1.0f, 1.0f, 0.0f, 0.0f));
    public AnimationCurve   ScaleCurve = new AnimationCurve(
        new Keyframe(0.0f, 0.0f, 0.0f, 0.0f),
        new Keyframe(1.0f, 1.0f, 0.0f, 0.0f));
    public AnimationCurve   AlphaCurve = new AnimationCurve(
        new Keyframe(0.0f, 0.0f, 0.0f, 0.0f),
        new Keyframe(1.0f, 1.0f, 0.0f, 0.0f));

    /// <summary>
    /// Time since Setup, in scaled or unscaled seconds as Setup chose.
    /// </summary>
    private float   m_ElapsedTime;
    /// <summary>
    /// Position from Setup; the translation offsets are added to it.
    /// </summary>
    private Vector3 m_StartPos;
    private bool    m_UseUnscaledTime;
    
    public void Setup(Vector3 screenPos)
    {
        // Keeps the current sprite and uses scaled time.
        Setup(screenPos, null);
    }

    public void Setup(Vector3 screenPos, Sprite sprite, bool useUnscaledTime = false)
    {
        m_UseUnscaledTime = useUnscaledTime;
        m_StartPos = screenPos;
        // Local position, so screenPos is taken in the parent's space.
        transform.localPosition = m_StartPos;
        transform.localScale    = Vector3.one;
        
        if (sprite != null)
            Image.sprite = sprite;

        m_ElapsedTime = 0.0f;
        
        // Alpha is forced to 1 even when AnimateAlpha is off, so a reused instance never starts at
        // the alpha its last run ended on.
        Color color = Image.color;
        color.a = 1.0f;
        Image.color = color;
    }

    protected void Update()
    {
        // Unscaled time keeps the popup moving when Time.timeScale is zero.
        m_ElapsedTime += m_UseUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        // t is 0 at Setup and 1 at Duration; e.g. Duration 1 and 0.25 s elapsed gives t 0.25,
        // which each curve remaps and each Lerp clamps to 0..1.
        var t = m_ElapsedTime / Duration;

        if (AnimateAlpha)
        {
            Color color = Image.color;
            color.a = Mathf.Lerp(AlphaFrom, AlphaTo, AlphaCurve.Evaluate(t));
            Image.color = color;
        }

        if (AnimateTranslation)
        {
            // Offsets are relative to the start position: with the defaults the popup rises from
            // its spawn point to 100 units above it.
            transform.localPosition = Vector3.Lerp(m_StartPos + TranslateFrom, m_StartPos + TranslateTo, PositionCurve.Evaluate(t));
        }

        if (AnimateScale)
        {
            transform.localScale = Vector3.Lerp(ScaleFrom, ScaleTo, ScaleCurve.Evaluate(t));
        }
        
        // Freeing deactivates the object, so Update stops until the pool allocates it again.
        if (m_ElapsedTime >= Duration)
        {
            Free();
        }
    }	
}

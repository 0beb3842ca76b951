/*
 * Pooled text popup: Setup places it SpawnOffset from the given position, sets its text and
 * restores full alpha. Update then fades it linearly to zero and moves it by TranslateDistance
 * over Duration scaled seconds. When the time is up, it frees itself back to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupText : Popup
{
    public Text     Text;
    public float    Duration = 1.0f;
    public bool     AnimateAlpha = true;
    public bool     AnimateTranslation = true;
    public Vector3  SpawnOffset = new Vector3(0.0f, 40.0f, 0.0f);
    public Vector3  TranslateDistance = new Vector3(0.0f, 100.0f, 0.0f);

    private float   m_ElapsedTime;
    private Vector3 m_StartPos;
    
    public void Setup(Vector3 screenPos, string text)
    {
        // With the default offset the text starts 40 units above screenPos.
        m_StartPos = screenPos + SpawnOffset;
        transform.localPosition = m_StartPos;
        transform.localScale    = Vector3.one;
        Text.text = text;

        m_ElapsedTime = 0.0f;
        
        Color color = Text.color;
        color.a = 1.0f;
        Text.color = color;
    }

    protected void Update()
    {
        // Scaled time, so a zero timeScale freezes the popup.
        m_ElapsedTime += Time.deltaTime;
        
        if (AnimateAlpha)
        {
            Color color = Text.color;
            // No curve here: halfway through Duration alpha is 0.5, and Lerp clamps it at 0 after
            // that.
            color.a = Mathf.Lerp(1.0f, 0.0f, m_ElapsedTime / Duration);
            Text.color = color;
        }

        if (AnimateTranslation)
        {
            // With the defaults the text ends 100 units above its start.
            transform.localPosition = Vector3.Lerp(m_StartPos, m_StartPos + TranslateDistance, m_ElapsedTime / Duration);
        }
        
        if (m_ElapsedTime >= Duration)
        {
            Free();
        }
    }
}

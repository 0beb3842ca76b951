/*
 * Shows a value from 0 to 1 as an Image fill amount, either setting it at once or animating it
 * with a coroutine. m_Value holds the last target, and each new animation starts from it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FillMeter : Meter
{
    public Image FillImage;

    private float m_Value;

    public override void SetValue(float value, float animDuration)
    {
        // Ensure within bounds
		value = Mathf.Clamp01(value);

        if (animDuration <= 0f)
        {
            m_Value = value;
            StopCoroutine("Co_AnimateValue");
            FillImage.fillAmount = value;
        }
        else
        {
            // The animation starts from the previous target, not from the fill on screen. If a
            // running animation is cut short, the bar jumps to the old target and then animates.
            float from = m_Value;
            m_Value = value;

            StopCoroutine("Co_AnimateValue");
            // StartCoroutine by name takes only one argument, so the three values are packed into
            // an array. Stopping by name works only because the coroutine was started by name.
            StartCoroutine("Co_AnimateValue", new object[] {
                from, value, animDuration
            });
        }
    }

    protected IEnumerator Co_AnimateValue(object[] args)
    {
        float elapsedTime = 0f;
        float from = (float)args[0];
        float to = (float)args[1];
        float duration = (float)args[2];

        while (true)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / duration;
            // With a duration of 0.5 s and 0.1 s frames, the fill moves through t = 0.2 to 0.8. At
            // 1.0 the loop breaks, and the line after the loop sets the exact target.
            if (t >= 1f)
            {
                break;
            }

            FillImage.fillAmount = Mathf.Lerp(from, to, t);

            yield return null;
        }

        FillImage.fillAmount = to;
    }
}

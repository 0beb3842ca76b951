/*
 * Places Indicator vertically inside this RectTransform at a height equal to the rect height times
 * the value, either at once or through a coroutine. The value is not clamped, so 1.5 puts the
 * indicator above the rect. m_Value holds the last target, and each new animation starts from it.
 */
using System.Collections;
using UnityEngine;

public class FloatMeter : Meter
{
    public Transform Indicator;

    private float m_Value;

    public void Awake()
    {
    }

    public override void SetValue(float value, float animDuration)
    {
        if (animDuration <= 0f)
        {
            m_Value = value;
            StopCoroutine("Co_AnimateValue");

            RectTransform meterTrans = GetComponent<RectTransform>();
            RectTransform indicatorTrans = Indicator.GetComponent<RectTransform>();
            // With a rect height of 200 and a value of 0.25, the indicator goes to y = 50. Its x
            // position is kept.
            indicatorTrans.localPosition = new Vector3(indicatorTrans.localPosition.x, meterTrans.rect.height * m_Value);
        }
        else
        {
            // The animation starts from the last target, not from where the indicator is on
            // screen.
            float from = m_Value;
            m_Value = value;

            StopCoroutine("Co_AnimateValue");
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

        // The rect height is read again every frame, so a resize during the animation is followed.
        RectTransform meterTrans = GetComponent<RectTransform>();
        RectTransform indicatorTrans = Indicator.GetComponent<RectTransform>();

        while (true)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / duration;
            // The loop breaks once t reaches 1, and the line after the loop puts the indicator
            // exactly at the target.
            if (t >= 1f)
            {
                break;
            }

            indicatorTrans.localPosition = new Vector3(indicatorTrans.localPosition.x, meterTrans.rect.height * Mathf.Lerp(from, to, t));

            yield return null;
        }

        indicatorTrans.localPosition = new Vector3(indicatorTrans.localPosition.x, meterTrans.rect.height * to);
    }
}

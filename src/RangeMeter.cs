/*
 * Vertical meter whose indicator sits at value times the meter's height, with a band marking a
 * low-to-high range scaled by max. SetValue either snaps the indicator or starts Co_AnimateValue
 * to slide it from the previous target. m_Value always holds the latest target, not where the
 * indicator is drawn.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class RangeMeter : Meter
{
    public Transform    Indicator;
    public Image        Range;
    
    private float       m_Value;
    
    public void Awake()
    {
    }

    public void SetRange(float low, float target, float high, float max)
    {
        var meterTrans = GetComponent<RectTransform>();
        var rangeTrans = Range.GetComponent<RectTransform>();
        
        // The band's top is inset by the fraction above high: height 200, high 60 and max 100 give
        // offsetMax.y of -80.
        rangeTrans.offsetMax = new Vector2(rangeTrans.offsetMax.x, -meterTrans.rect.height * (1.0f - high / max));
        // Its bottom is raised by low's fraction: low 20 of max 100 on height 200 gives
        // offsetMin.y 40.
        rangeTrans.offsetMin = new Vector2(rangeTrans.offsetMin.x, meterTrans.rect.height * (low / max));
    }

    public override void SetValue(float value, float animDuration)
    {
        if (animDuration <= 0.0f)
        {
            m_Value = value;
            // Stops any running animation so it cannot overwrite the snapped position.
            StopCoroutine("Co_AnimateValue");

            var meterTrans      = GetComponent<RectTransform>();
            var indicatorTrans  = Indicator.GetComponent<RectTransform>();

            // value is used as a fraction of height: 0.5 puts the indicator 100 up on a meter 200
            // high.
            indicatorTrans.localPosition = new Vector3(indicatorTrans.localPosition.x, meterTrans.rect.height * m_Value);
        }
        else
        {
            // from is the previous target, so an interrupted animation restarts from where the
            // indicator was heading, not from where it was drawn.
            var from    = m_Value;
            var to      = value;
            m_Value     = value;
            
            StopCoroutine("Co_AnimateValue");
            // The arguments are packed into an object array because a coroutine started by name
            // takes only one parameter.
            StartCoroutine("Co_AnimateValue", new object[] { from, to, animDuration});
        }
    }

    protected IEnumerator Co_AnimateValue(object[] args)
    {
        float elapsedTime = 0;
        float from      = (float) args[0];
        float to        = (float) args[1];
        float duration  = (float) args[2];

        var meterTrans      = GetComponent<RectTransform>();
        var indicatorTrans  = Indicator.GetComponent<RectTransform>();
        
        while (true)
        {
            elapsedTime += Time.deltaTime;
            float t = (elapsedTime / duration);

            // Stops before drawing once t reaches 1; the line after the loop then places the
            // indicator exactly at the end value.
            if (t >= 1.0f)
                break;

            indicatorTrans.localPosition = new Vector3(indicatorTrans.localPosition.x, meterTrans.rect.height * Mathf.Lerp(from, to, t));

            yield return null;
        }
        
        indicatorTrans.localPosition = new Vector3(indicatorTrans.localPosition.x, meterTrans.rect.height * to);
    }   
}

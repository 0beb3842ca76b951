/*
 * Shows a value at once as whole-number text, ignoring the animation duration; for example, 12.6
 * shows as 13.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumericMeter : Meter
{
    public Text Indicator;

    private float m_Value;

    public void Awake()
    {
    }

	public override void SetValue (float value, float animDuration)
    {
        m_Value = value;
        Indicator.text = string.Format("{0:0.}", m_Value);
    }
}

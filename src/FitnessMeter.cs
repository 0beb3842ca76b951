/*
 * Meter that highlights the label for Core's FitnessLevel and moves the indicator it inherits from
 * FloatMeter to Core's Fitness value.
 */
using UnityEngine;
using UnityEngine.UI;

public class FitnessMeter : FloatMeter
{
    public Color EnabledColor;
    public Color DisabledColor;
    public Text Level0;
    public Text Level1;
    public Text Level2;
    public Text Level3;
    public Text Level4;
    public Text Level5;

    public void UpdateValue(float animDuration) {
        int fitnessLevel = Core.Instance.FitnessLevel;
        // Every label is first set to disabled, so at most one is highlighted. A level outside 0
        // to 5 leaves all six disabled.
        Level0.color = DisabledColor;
        Level1.color = DisabledColor;
        Level2.color = DisabledColor;
        Level3.color = DisabledColor;
        Level4.color = DisabledColor;
        Level5.color = DisabledColor;

        if (fitnessLevel == 0) {
            Level0.color = EnabledColor;
        }
        if (fitnessLevel == 1) {
            Level1.color = EnabledColor;
        }
        if (fitnessLevel == 2) {
            Level2.color = EnabledColor;
        }
        if (fitnessLevel == 3) {
            Level3.color = EnabledColor;
        }
        if (fitnessLevel == 4) {
            Level4.color = EnabledColor;
        }
        if (fitnessLevel == 5) {
            Level5.color = EnabledColor;
        }

        // A duration of 0 or less moves the indicator at once; a larger one animates it.
        SetValue(Core.Instance.Fitness, animDuration);
    }
}

/*
 * Updates five nutrient readouts, each made of a numeric meter and a fill meter, from a food. An
 * optional menu item first decides which fill meters are active. A null food hides every fill
 * meter and zeros every meter. A non-null food updates only the nutrients whose fill meter is
 * active: the number comes from the food, the fill from Core's food data score, and both animate
 * over 0.3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;


public class Nutrients : MonoBehaviour
{
    public NumericMeter CarbsNumericMeter;
    public NumericMeter VitaminsNumericMeter;
    public NumericMeter ProteinNumericMeter;
    public NumericMeter FiberNumericMeter;
    public NumericMeter FatNumericMeter;
    public FillMeter CarbsFillMeter;
    public FillMeter VitaminsFillMeter;
    public FillMeter ProteinFillMeter;
    public FillMeter FiberFillMeter;
    public FillMeter FatFillMeter;

    //-----------------------------------------------------------------------------------------
    public void SetFood(Food food, FoodMenuItem item = null)
    {
        // Set whether or not these lights are included based upon the stage data
        if (item != null)
        {
            CarbsFillMeter.gameObject.SetActive(item.ShowCarbs);
            VitaminsFillMeter.gameObject.SetActive(item.ShowVitamins);
            ProteinFillMeter.gameObject.SetActive(item.ShowProtein);
            FiberFillMeter.gameObject.SetActive(item.ShowFiber);
            FatFillMeter.gameObject.SetActive(item.ShowFat);
        }

        // If food is null then turn off the nutrients
        if( food == null )
        {
            CarbsFillMeter.gameObject.SetActive(false);
            VitaminsFillMeter.gameObject.SetActive(false);
            ProteinFillMeter.gameObject.SetActive(false);
            FiberFillMeter.gameObject.SetActive(false);
            FatFillMeter.gameObject.SetActive(false);

            CarbsNumericMeter.SetValue(0f, 0f);
            VitaminsNumericMeter.SetValue(0f, 0f);
            ProteinNumericMeter.SetValue(0f, 0f);
            FiberNumericMeter.SetValue(0f, 0f);
            FatNumericMeter.SetValue(0f, 0f);
 
            CarbsFillMeter.SetValue(0f, 0f);
            VitaminsFillMeter.SetValue(0f, 0f);
            ProteinFillMeter.SetValue(0f, 0f);
            FiberFillMeter.SetValue(0f, 0f);
            FatFillMeter.SetValue(0f, 0f);
        }

        // Otherwise update the nutrients
        else
        {
            // Update the number and light of each meter based upon the food
            if (CarbsFillMeter.gameObject.activeSelf)
            {
                CarbsNumericMeter.SetValue(food.Carbs, 0.3f);
                // The fill shows a score from the food data, not the raw amount shown in the
                // numeric meter.
                CarbsFillMeter.SetValue(Core.Instance.FoodData.GetCarbsScore(food), 0.3f);
            }

            if (VitaminsFillMeter.gameObject.activeSelf)
            {
                VitaminsNumericMeter.SetValue(food.Vitamins, 0.3f);
                VitaminsFillMeter.SetValue(Core.Instance.FoodData.GetVitaminsScore(food), 0.3f);
            }

            if (ProteinFillMeter.gameObject.activeSelf)
            {
                ProteinNumericMeter.SetValue(food.Protein, 0.3f);
                ProteinFillMeter.SetValue(Core.Instance.FoodData.GetProteinScore(food), 0.3f);
            }

            if (FiberFillMeter.gameObject.activeSelf)
            {
                FiberNumericMeter.SetValue(food.Fiber, 0.3f);
                FiberFillMeter.SetValue(Core.Instance.FoodData.GetFiberScore(food), 0.3f);
            }

            if (FatFillMeter.gameObject.activeSelf)
            {
                FatNumericMeter.SetValue(food.Fat, 0.3f);
                FatFillMeter.SetValue(Core.Instance.FoodData.GetFatScore(food), 0.3f);
            }
        }
    }
}

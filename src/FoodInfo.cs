/*
 * Shows a food's localized name and serving size in two UI texts, and blanks both when given null.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc ;

public class FoodInfo : MonoBehaviour
{
	public Text FoodName;
	public Text ServingSize;

	public void SetFood (Food food)
	{
		if (food == null) {
			FoodName.text = string.Empty;
			ServingSize.text = string.Empty;
		} else {
			FoodName.GetComponent<Localize>().SetTerm(food.Term, null);
			ServingSize.text = food.ServingSize;
		}
	}
}

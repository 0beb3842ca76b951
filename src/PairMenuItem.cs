/*
 * One forced-choice pair that reads the objective, nutrient flags and the names of a correct and
 * an incorrect food, then Resolve links those names to Food objects. RandomizePair hands the two
 * resolved foods back in random order, so the correct one's position varies.
 */
using UnityEngine;
using System.Linq;
using System.Xml;
using System.Collections.Generic;

public class PairMenuItem : FoodMenuItem
{
	public string Objective;
	public string ShowNutrientsFlags;

	// Authoring data
	public string FoodNameCorrect;
	public string FoodNameIncorrect;

	// Resolved data
	public Food FoodCorrect;
	public Food FoodIncorrect;

	public override void Read (XmlReader reader)
	{
		base.Read (reader);		
		Objective = reader.GetAttribute ("objective");
		if (string.IsNullOrEmpty (Objective))
			Objective = "Objective Missing";

		ShowNutrientsFlags = reader.GetAttribute ("showNutrients");
		if (string.IsNullOrEmpty (Objective))
			Objective = "Objective Missing";
		
		// Falls back to the foodA attribute when foodCorrect is missing or empty; foodIncorrect
		// falls back to foodB the same way.
		FoodNameCorrect = reader.GetAttribute ("foodCorrect");
		if (string.IsNullOrEmpty (FoodNameCorrect)) {
			FoodNameCorrect = reader.GetAttribute ("foodA");
			Debug.LogWarning ("Deprecated - replace use of 'foodA' attribute with 'foodCorrect'");
		}

		FoodNameIncorrect = reader.GetAttribute ("foodIncorrect");
		if (string.IsNullOrEmpty (FoodNameIncorrect)) {
			FoodNameIncorrect = reader.GetAttribute ("foodB");
			Debug.LogWarning ("Deprecated - replace use of 'foodB' attribute with 'foodIncorrect'");
		}
	}

	public override bool Resolve (IEnumerable<Food> foods)
	{
		// The first food with an exactly matching, case-sensitive name wins; the item fails if
		// either name is unmatched or both names resolve to the same Food.
		FoodCorrect = foods.FirstOrDefault (f => { return f.Name == FoodNameCorrect; } );
		FoodIncorrect = foods.FirstOrDefault (f => { return f.Name == FoodNameIncorrect; } );
		
		if (FoodCorrect == null || FoodIncorrect == null || FoodCorrect == FoodIncorrect) {
			Debug.LogWarning ("-- Unable to resolve PairMenuItem: " + FoodNameCorrect + "    " + FoodNameIncorrect);
			return false;
		}
		
		return true;
	}

	public void RandomizePair (out Food foodA, out Food foodB)
	{
		foodA = FoodCorrect;
		foodB = FoodIncorrect;

		// Range(0, 2) on ints returns 0 or 1, so the swap happens half the time.
		if (Random.Range (0, 2) == 1) {
			Food tmp = foodA;
			foodA = foodB;
			foodB = tmp;
		}
	}
}

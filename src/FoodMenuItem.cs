/*
 * Base for menu entries that decodes which nutrient values to show from a showNutrients attribute;
 * subclasses add their own food references and Resolve them against the loaded food list.
 */
using UnityEngine;
using System.Linq;
using System.Xml;
using System.Collections.Generic;

public abstract class FoodMenuItem
{
	public bool ShowCarbs;
	public bool ShowVitamins;
	public bool ShowProtein;
	public bool ShowFiber;
	public bool ShowFat;

	public abstract bool Resolve (IEnumerable<Food> foods);

	public virtual void Read (XmlReader reader)
	{
		string showNutrients = reader.GetAttribute ("showNutrients");
		if (showNutrients != null)
			showNutrients = showNutrients.Trim ();

		// The value is trimmed first, so " * " counts as "*". Missing, empty or "*" shows all five
		// nutrients; "-" shows none.
		if (string.IsNullOrEmpty (showNutrients) || showNutrients == "*") {
			ShowCarbs = true;
			ShowVitamins = true;
			ShowProtein = true;
			ShowFiber = true;
			ShowFat = true;
		} else if (showNutrients == "-") {
			ShowCarbs = false;
			ShowVitamins = false;
			ShowProtein = false;
			ShowFiber = false;
			ShowFat = false;
		} else {
			if (showNutrients.Contains ('c'))
				ShowCarbs = true;
			if (showNutrients.Contains ('v'))
				ShowVitamins = true;
			if (showNutrients.Contains ('p'))
				ShowProtein = true;
			if (showNutrients.Contains ('i'))
				ShowFiber = true;
			if (showNutrients.Contains ('f'))
				ShowFat = true;			
		}
	}
}

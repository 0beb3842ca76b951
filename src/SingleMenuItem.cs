/*
 * One food choice that reads the food name and a correct flag, then Resolve finds the first loaded
 * food with exactly that name.
 */
using UnityEngine;
using System.Linq;
using System.Xml;
using System.Collections.Generic;

public class SingleMenuItem : FoodMenuItem
{
	public string FoodName;
	public Food Food;
	public bool Correct;

	public override void Read (XmlReader reader)
	{
		base.Read (reader);
		FoodName = reader.GetAttribute ("food");
		// The placeholder keeps the resolve warning readable when the attribute is absent.
		if (string.IsNullOrEmpty (FoodName))
			FoodName = "FoodName Missing";
		bool.TryParse (reader.GetAttribute ("correct"), out Correct);
	}

	public override bool Resolve (IEnumerable<Food> foods)
	{
		Food = foods.FirstOrDefault (f => { return f.Name == FoodName; } );
		
		if (Food == null) {
			Debug.LogWarning ("-- Unable to resolve SingleMenuItem: " + FoodName);
			return false;
		}
		
		return true;
	}
}

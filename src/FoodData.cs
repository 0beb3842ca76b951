/*
 * Loads nutrition game data from an XML file: named daily nutrient targets, three kinds of food
 * menus, and a flat list of foods. Load clears every table, reads the file once, and only then
 * resolves each menu's food names against the loaded foods. After loading, SetActiveDailyTarget
 * must pick a target before any score method is called, because every score divides a food's
 * nutrient amount by that target's values.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;
using System;
using System.Collections.Generic;
using System.Linq;

public class FoodData : MonoBehaviour
{
	/// <summary>
	/// Read only by Load, so a change takes effect on the next Load call.
	/// </summary>
	public string FoodDataFileName = "FoodData.xml";

	/// <summary>
	/// Keyed by the XML name attribute and compared case-insensitively; Dictionary.Add throws if
	/// two targets share a name in any letter case.
	/// </summary>
	private Dictionary<string, DailyTarget> m_DailyTargets = new Dictionary<string, DailyTarget> (StringComparer.OrdinalIgnoreCase);
	/// <summary>
	/// Holds all three menu kinds in one table, so a QuickSortMenu and a FreeChoiceMenu cannot
	/// share a name either.
	/// </summary>
	private Dictionary<string, FoodMenu> m_Menus = new Dictionary<string, FoodMenu> (StringComparer.OrdinalIgnoreCase);
	/// <summary>
	/// Kept in file order; menu items that resolve by name take the first matching food in this
	/// list.
	/// </summary>
	private List<Food> m_Foods = new List<Food> ();

	/// <summary>
	/// Null until SetActiveDailyTarget runs after a Load; every score method dereferences it.
	/// </summary>
	private DailyTarget m_ActiveDailyTarget;

	public void SetActiveDailyTarget (string name)
	{
		// Falls back to the entry named default (in any case), then to whichever target the
		// dictionary enumerates first.
		if (!m_DailyTargets.TryGetValue (name, out m_ActiveDailyTarget)) {
			if (!m_DailyTargets.TryGetValue ("default", out m_ActiveDailyTarget)) {
				// Grab the first one
				m_ActiveDailyTarget = m_DailyTargets.Values.First ();
			}
		}

		Debug.Log("Active DailyTarget = " + (m_ActiveDailyTarget != null ? m_ActiveDailyTarget.Name : "NULL"));
	}

	public DailyTarget ActiveDailyTarget { get { return m_ActiveDailyTarget; } }

	/// <summary>
	/// Returns null both when no menu has that name and when the stored menu is not a T, e.g.
	/// asking for a FreeChoiceMenu under a QuickSortMenu's name.
	/// </summary>
	public T GetMenu<T> (string menuName) where T : FoodMenu
	{
		FoodMenu menu;
		m_Menus.TryGetValue (menuName, out menu);
		return menu as T;
	}

	public void Load ()
	{
		// Everything is cleared first, so a second Load replaces all data and the active target
		// has to be chosen again.
		m_DailyTargets.Clear ();
		m_Menus.Clear ();
		m_Foods.Clear ();
		m_ActiveDailyTarget = null;

		// Scans elements in document order; unknown names are skipped, and each recognized element
		// hands the reader to its own Read, which advances past that element's children.
		using (XmlTextReader xmlReader = new XmlTextReader (FoodDataFileName))
		while (xmlReader.Read ()) {
			if (xmlReader.NodeType != XmlNodeType.Element)
				continue;

			if (xmlReader.Name == "DailyTarget") {
				DailyTarget item = new DailyTarget ();
				item.Read (xmlReader);
				// Entries without a name are parsed and then dropped.
				if (!string.IsNullOrEmpty (item.Name))
					m_DailyTargets.Add (item.Name, item);
			} else if (xmlReader.Name == "QuickSortMenu") {
				QuickSortMenu item = new QuickSortMenu ();
				item.Read (xmlReader);
				if (!string.IsNullOrEmpty (item.Name))
					m_Menus.Add (item.Name, item);
			} else if (xmlReader.Name == "ForcedChoiceMenu") {
				ForcedChoiceMenu item = new ForcedChoiceMenu ();
				item.Read (xmlReader);
				if (!string.IsNullOrEmpty (item.Name))
					m_Menus.Add (item.Name, item);
			} else if (xmlReader.Name == "FreeChoiceMenu") {
				FreeChoiceMenu item = new FreeChoiceMenu ();
				item.Read (xmlReader);
				if (!string.IsNullOrEmpty (item.Name))
					m_Menus.Add (item.Name, item);
			} else if (xmlReader.Name == "Foods") {
				// Stops at the first EndElement seen after the Food reads return, normally the
				// closing Foods tag; foods are kept whether or not they have a name.
				while (xmlReader.Read ()) {
					if (xmlReader.NodeType == XmlNodeType.EndElement)
						break;
					if (xmlReader.NodeType != XmlNodeType.Element)
						continue;

					if (xmlReader.Name == "Food") {
						Food food = new Food ();
						food.Read (xmlReader);
						m_Foods.Add (food);
					}
				}
			}
		}

		// Runs after the whole file is read, so Foods may appear after the menus that refer to
		// them; each menu drops the items it cannot resolve here.
		foreach (FoodMenu menu in m_Menus.Values)
			menu.ResolveFoods (m_Foods);
	}

	/// <summary>
	/// Fat and carbs count inversely (1 minus their ratio) while protein, fiber and vitamins add
	/// directly; ratios fat 0.4, protein 0.5, carbs 0.2, fiber 0.1, vitamins 0.3 give 0.6 + 0.5 +
	/// 0.8 + 0.1 + 0.3 = 2.3. Energy is not part of the total.
	/// </summary>
	public float GetTotalScore (Food food)
	{
		float score = 0;

		score += 1f - GetFatScore (food);
		score += GetProteinScore (food);
		score += 1f - GetCarbsScore (food);
		score += GetFiberScore (food);
		score += GetVitaminsScore (food);

		return score;
	}

	/// <summary>
	/// Each ratio is amount / target / NormalizationPercent: 200 calories against a target of 2000
	/// with NormalizationPercent 0.5 gives 200 / 2000 / 0.5 = 0.2.
	/// </summary>
	public float GetEnergyScore (Food food)
	{
		return food.Calories / m_ActiveDailyTarget.Calories.Target / m_ActiveDailyTarget.NormalizationPercent;
	}

	public float GetCarbsScore (Food food)
	{
		return food.Carbs / m_ActiveDailyTarget.Carbs.Target / m_ActiveDailyTarget.NormalizationPercent;
	}

	public float GetVitaminsScore (Food food)
	{
		return food.Vitamins / m_ActiveDailyTarget.Vitamins.Target / m_ActiveDailyTarget.NormalizationPercent;
	}

	public float GetProteinScore (Food food)
	{
		return food.Protein / m_ActiveDailyTarget.Protein.Target / m_ActiveDailyTarget.NormalizationPercent;
	}

	public float GetFiberScore (Food food)
	{
		return food.Fiber / m_ActiveDailyTarget.Fiber.Target / m_ActiveDailyTarget.NormalizationPercent;
	}

	public float GetFatScore (Food food)
	{
		return food.Fat / m_ActiveDailyTarget.Fat.Target / m_ActiveDailyTarget.NormalizationPercent;
	}

	// -------------------------------------------------------------------------

    public class DailyTarget
	{
		public string Name;
		/// <summary>
		/// Parsed from the normalizationPercent attribute; a missing or unparsable value leaves it
		/// at 0.
		/// </summary>
		public float NormalizationPercent;
		public NutrientRange Calories = new NutrientRange ();
		public NutrientRange Fat = new NutrientRange ();
		public NutrientRange Protein = new NutrientRange ();
		public NutrientRange Carbs = new NutrientRange ();
		public NutrientRange Fiber = new NutrientRange ();
		public NutrientRange Vitamins = new NutrientRange ();

		/// <summary>
		/// Four thresholds read from one element's attributes; each is 0 when its attribute is
		/// missing or unparsable, since TryParse writes 0 on failure.
		/// </summary>
		public class NutrientRange
		{
			public float Low;
			public float Target;
			public float High;
			public float Maximum;

			/// <summary>
			/// Low and High as fractions of Maximum, e.g. Low 20 with Maximum 100 gives 0.2.
			/// </summary>
			public float LowNorm{ get{ return Low / Maximum; } }
			public float HighNorm{ get{ return High / Maximum; } }
			
			public void Read (XmlReader reader)
			{
				// Invariant culture, so "1.5" parses the same on machines whose locale uses a
				// comma as decimal separator.
				float.TryParse (reader.GetAttribute ("low"), NumberStyles.Float, CultureInfo.InvariantCulture, out Low);
				float.TryParse (reader.GetAttribute ("target"), NumberStyles.Float, CultureInfo.InvariantCulture, out Target);
				float.TryParse (reader.GetAttribute ("high"), NumberStyles.Float, CultureInfo.InvariantCulture, out High);
				float.TryParse (reader.GetAttribute ("maximum"), NumberStyles.Float, CultureInfo.InvariantCulture, out Maximum);
			}
		}
		/// <summary>
		/// Reads nutrient child elements until the first EndElement, normally the DailyTarget's own
		/// closing tag; nutrient elements are therefore expected to be self-closing, since a
		/// separate closing tag on one would end the loop early. Unknown child names are ignored.
		/// </summary>
		public void Read (XmlReader reader)
		{
			Name = reader.GetAttribute ("name");
			float.TryParse (reader.GetAttribute ("normalizationPercent"), NumberStyles.Float, CultureInfo.InvariantCulture, out NormalizationPercent);

			while (reader.Read ()) {
				switch (reader.NodeType) {
				case XmlNodeType.Element:
					if (reader.Name == "Calories")
						Calories.Read (reader);
					else if (reader.Name == "Fat")
						Fat.Read (reader);
					else if (reader.Name == "Protein")
						Protein.Read (reader);
					else if (reader.Name == "Carbs")
						Carbs.Read (reader);
					else if (reader.Name == "Fiber")
						Fiber.Read (reader);
					else if (reader.Name == "Vitamins")
						Vitamins.Read (reader);
					break;
				case XmlNodeType.EndElement:
					return;
				}
			}
		}
	}
}

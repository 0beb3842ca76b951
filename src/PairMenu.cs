/*
 * Menu of food pairs parsed from PairItem children, whose items are resolved to loaded foods once
 * and then handed out one at a time. GetNextMenuItem draws from a working copy without repeats
 * until it is used up, then refills it from the full list, picking in order or at random.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;

public class PairMenu : FoodMenu
{
	public bool Randomize;

	protected List<PairMenuItem> Items = new List<PairMenuItem> ();
	protected List<PairMenuItem> ItemsAvailable = new List<PairMenuItem>();

	public int GetSize ()
	{
		return Items.Count;
	}

	public override void Read (XmlReader reader)
	{
		base.Read (reader);
		// A missing or unparsable randomize attribute leaves false; "True" and "true" both parse.
		bool.TryParse (reader.GetAttribute ("randomize"), out Randomize);

		while (reader.Read ()) {
			switch (reader.NodeType) {
			case XmlNodeType.Element:
				if (reader.Name == "PairItem") {
					PairMenuItem item = new PairMenuItem ();
					item.Read (reader);
					Items.Add (item);
				}
				break;
			case XmlNodeType.EndElement:
				return;
			}
		}
	}

	public override void Reset ()
	{
		ItemsAvailable.Clear ();
		ItemsAvailable.AddRange (Items);
	}

	public override void ResolveFoods (IEnumerable<Food> foods)
	{
		// Removes unresolved items in place; stepping i back keeps the element that shifted into
		// slot i from being skipped.
		for (int i = 0; i < Items.Count; ++i) {
			if (!Items [i].Resolve (foods)) {
				Items.RemoveAt (i);
				--i;
			}
		}
	}

	public PairMenuItem GetMenuItem (int index)
	{
		if (index < 0 || index >= Items.Count)
			return null;
		return Items [index];
	}

	/// <summary>
	/// With three items and Randomize off this returns items 0, 1, 2, then refills and returns item
	/// 0 again; with no items at all it returns null.
	/// </summary>
	public PairMenuItem GetNextMenuItem ()
	{
		if (ItemsAvailable.Count == 0)
			ItemsAvailable.AddRange (Items);

		if (ItemsAvailable.Count == 0)
			return null;

		int index = 0;
		if (Randomize)
			index = UnityEngine.Random.Range (0, ItemsAvailable.Count);

		PairMenuItem item = ItemsAvailable [index];
		ItemsAvailable.RemoveAt (index);
		return item;
	}

	public PairMenuItem GetNextMenuItem_Dynamic ()
	{
		return null;
	}
}

/*
 * Menu of single foods parsed from SingleItem children, each marked correct or not, with one
 * objective for the whole menu. Items are resolved against the loaded foods once, and
 * GetNextMenuItem hands them out without repeats, refilling from the full list when the working
 * copy runs out; Reset starts a fresh round at once.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;

public class SingleMenu : FoodMenu
{
	public string Objective;
	public bool Randomize;

	protected List<SingleMenuItem> Items = new List<SingleMenuItem> ();
	protected List<SingleMenuItem> ItemsAvailable = new List<SingleMenuItem> ();

	public int GetSize ()
	{
		return Items.Count;
	}

	public override void Read (XmlReader reader)
	{
		base.Read (reader);
		Objective = reader.GetAttribute ("objective");
		bool.TryParse (reader.GetAttribute ("randomize"), out Randomize);

		while (reader.Read ()) {
			switch (reader.NodeType) {
			case XmlNodeType.Element:
				if (reader.Name == "SingleItem") {
					SingleMenuItem item = new SingleMenuItem ();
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
		// Unresolved items are dropped in place; decrementing i rechecks the item that shifted
		// into the freed slot.
		for (int i = 0; i < Items.Count; ++i) {
			if (!Items [i].Resolve (foods)) {
				Items.RemoveAt (i);
				--i;
			}
		}
	}

	public SingleMenuItem GetMenuItem (int index)
	{
		if (index < 0 || index >= Items.Count)
			return null;
		return Items [index];
	}

	public SingleMenuItem GetNextMenuItem ()
	{
		if (ItemsAvailable.Count == 0)
			ItemsAvailable.AddRange (Items);

		if (ItemsAvailable.Count == 0)
			return null;

		int index = 0;
		// With Randomize off, items come in file order; with it on, any remaining item is equally
		// likely.
		if (Randomize)
			index = UnityEngine.Random.Range (0, ItemsAvailable.Count);

		SingleMenuItem item = ItemsAvailable [index];
		ItemsAvailable.RemoveAt (index);
		return item;
	}

}

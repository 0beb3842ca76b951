/*
 * Base for menus loaded from XML; Read takes the name attribute, and subclasses that override Read
 * call it first.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public abstract class FoodMenu
{
	public string Name;

	public abstract void Reset ();
	public abstract void ResolveFoods (IEnumerable<Food> foods);

	public virtual void Read (XmlReader reader)
	{
		Name = reader.GetAttribute ("name");
	}
}

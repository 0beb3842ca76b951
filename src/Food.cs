/*
 * Holds one food's names, image and nutrient amounts, filled from XML by Read. Read takes the text
 * fields from the attributes of an "Overview" element and the numbers from the attributes of a
 * "Serving" element. It stops at the first end tag it meets.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;
public class Food  {    
    public string Name;
	public string Term;
    public string ServingSize;
    public string ImageName;
    public float Calories;
    public float Fat;
    public float Protein;
    public float Carbs;
    public float Fiber;
    public float Vitamins;

    #region Save/Load methods
    // Loads Food data from the element where a Food is defined
    public void Read(XmlReader reader)
    {
        // Reading ends at the first EndElement. Overview and Serving must be empty (self-closing)
        // elements, since those produce no end tag. With a non-empty child, reading would stop at
        // that child's closing tag, and the element holding the Food would not be consumed.
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element)
            {
                // Other element names are passed over without reading their attributes.
                if (reader.Name == "Overview")
                {
                    // MoveToNextAttribute moves the reader onto each attribute, so Name and Value
                    // refer to the attribute. Unknown attributes are ignored, and a missing
                    // attribute leaves its field unchanged.
                    while (reader.MoveToNextAttribute())
                    {
                        if (reader.Name == "name")
                        {
                            this.Name = reader.Value;
                        }
                        else if (reader.Name == "servingSize")
                        {
                            this.ServingSize = reader.Value;
                        }
                        else if (reader.Name == "imageName")
                        {
                            this.ImageName = reader.Value;
                        }
						else if (reader.Name == "term")
						{
							this.Term = reader.Value;
						}
                    }
                }
                else if (reader.Name == "Serving")
                {
                    while (reader.MoveToNextAttribute())                    
                    {
                        if (reader.Name == "calories")
                        {
                            // A value that fails to parse makes TryParse set the field to 0. The
                            // file's numbers are read the same in every culture.
                            float.TryParse(reader.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out this.Calories);
                        }
                        else if (reader.Name == "fat")
                        {
                            float.TryParse(reader.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out this.Fat);
                        }
                        else if (reader.Name == "protein")
                        {
                            float.TryParse(reader.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out this.Protein);
                        }
                        else if (reader.Name == "carbs")
                        {
                            float.TryParse(reader.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out this.Carbs);
                        }
                        else if (reader.Name == "fiber")
                        {
                            float.TryParse(reader.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out this.Fiber);
                        }
                        else if (reader.Name == "vitamins")
                        {
                            float.TryParse(reader.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out this.Vitamins);
                        }
                    }
                }
            }
            else if (reader.NodeType == XmlNodeType.EndElement)
            {
                break;
            }
        }
    }
    #endregion
}

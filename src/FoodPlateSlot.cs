/*
 * Colors a plate slot's foreground and background images with either the focus pair or the normal
 * pair, as FoodPlate moves focus between slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodPlateSlot : MonoBehaviour
{
	public Color NormalForegroundColor;
	public Color NormalBackgroundColor;

	public Color FocusForegroundColor;
	public Color FocusBackgroundColor;

	public Image Foreground;
	public Image Background;

	public void SetFocus (bool focus)
	{
		Foreground.color = focus ? FocusForegroundColor : NormalForegroundColor;
		Background.color = focus ? FocusBackgroundColor : NormalBackgroundColor;
	}
}

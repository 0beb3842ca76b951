/*
 * Draws a cursor that follows the tracked hand and fills radially while something is hovered,
 * showing the hover-wait progress, and drops back to empty when nothing is hovered.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class KinectUIWaitCursor : AbstractKinectUICursor
{
	public override void Start ()
	{
		base.Start ();
		this._image.type = Image.Type.Filled;
		this._image.fillMethod = Image.FillMethod.Radial360;
		this._image.fillAmount = 0f;
	}
	
	public override void ProcessData ()
	{
		// Update the position.
		this.transform.position = _data.GetHandScreenPosition ();
		if (this._data.IsHovering) {
			// Update the ui 
			this._image.fillAmount = _data.WaitOverAmount;
		} else
			this._image.fillAmount = 0f;	
	}
}

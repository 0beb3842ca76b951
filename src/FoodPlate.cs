/*
 * Lays out a ring of plate slots on an ellipse and rotates it so a chosen slot sits at the focus
 * angle, either at once or through a coroutine. Setting NumPlateSlots rebuilds the ring and
 * focuses slot 0; RotateTo then moves the ring, and only the coroutine path updates the
 * highlighting and m_FocusIndex, when its animation finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class FoodPlate : MonoBehaviour
{
	public GameObject PlateSlotPrefab;
	public Vector2	PlateSlotRadius = new Vector2 (100, 100);
	/// <summary>
	/// Angle in degrees where the focused slot lands; 180 puts it at the left end of the ellipse.
	/// </summary>
	public float	FocusRotation = 180;

	private int m_FocusIndex = 0;
	private List<FoodPlateSlot> m_PlateSlots = new List<FoodPlateSlot> ();

	public int NumPlateSlots
	{
		get {
			return m_PlateSlots.Count;
		}
		set {
			foreach (FoodPlateSlot plateSlot in m_PlateSlots)
				Destroy (plateSlot.gameObject);

			m_PlateSlots.Clear ();
			
			for (int i = 0; i < value; ++i) {
				FoodPlateSlot plateSlot = Instantiate (PlateSlotPrefab).GetComponent<FoodPlateSlot>();
				plateSlot.transform.SetParent (transform);
				plateSlot.transform.localScale = Vector3.one;
				m_PlateSlots.Add (plateSlot);
			}
			
			m_FocusIndex = 0;
			m_PlateSlots [m_FocusIndex].SetFocus (true);			
			RotateTo (0);
		}
	}

	public FoodPlateSlot GetPlateSlot (int index)
	{
		return m_PlateSlots [index];
	}

	public void RotateTo (int index, float duration = 0)
	{
		if( !this.gameObject.activeSelf )
			return;
		
		// The instant path only positions slots, changing neither m_FocusIndex nor the highlighted
		// slot. The inactive check comes first because a coroutine cannot start on an inactive
		// object.
		if (duration == 0)
			UpdatePlate ((float)index / (float)m_PlateSlots.Count * 2f * Mathf.PI);
		else {
			StopCoroutine ("Co_RotateTo");
			StartCoroutine ("Co_RotateTo", new object[]{ index, duration });
		}
	}

	// object[]{ int, float }
	System.Collections.IEnumerator Co_RotateTo (object[] args)
	{
		int toIndex = (int)args [0];
		float duration = (float)args [1];

		float elapsedTime = 0;
		// Rotation is a straight Lerp between two slot angles, so going from slot 3 to slot 0 of 4
		// sweeps back through slots 2 and 1. A run stopped early never updates m_FocusIndex.
		float fromRotation = (float)m_FocusIndex / (float)m_PlateSlots.Count * 2f * Mathf.PI;
		float toRotation = (float)toIndex / (float)m_PlateSlots.Count * 2f * Mathf.PI;
		
		while (true) {
			elapsedTime += Time.deltaTime;
			float t = Mathf.Clamp01 (elapsedTime / duration);
			float plateRotation = Mathf.Lerp (fromRotation, toRotation, t);
			UpdatePlate (plateRotation);
			if (t >= 1)
				break;
			yield return null;
		}
		
		m_PlateSlots [m_FocusIndex].SetFocus (false);
		m_PlateSlots [toIndex].SetFocus (true);
		m_FocusIndex = toIndex;
	}

	void UpdatePlate (float plateRotation)
	{
		for (int i = 0; i < m_PlateSlots.Count; ++i) {
			FoodPlateSlot plateSlot = m_PlateSlots [i];
			
			// Slot i sits at its share of the circle, minus the plate rotation, plus the focus
			// angle: with 4 slots rotated to index 1 (π/2), slot 1 gets π/2 − π/2 + π = π, the
			// focus position.
			float zRot = (float)i / (float)m_PlateSlots.Count * 2f * Mathf.PI - plateRotation + FocusRotation * Mathf.Deg2Rad;
			
			Vector3 pos = Vector3.zero;
			pos.x = Mathf.Cos (zRot) * PlateSlotRadius.x;
			pos.y = Mathf.Sin (zRot) * PlateSlotRadius.y;
			plateSlot.transform.localPosition = pos;
		}
	}
}

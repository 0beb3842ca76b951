/*
 * Copies itself onto every child at start; each copy's own Start does the same, so the component
 * spreads through the whole hierarchy below.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class KinectUIWaitOverButton : MonoBehaviour
{	
	//  Use this for initialization
	void Start ()
	{
		if (this.transform.childCount == 0)
			return;
		for (int i =0; i < this.transform.childCount; i++)
			this.transform.GetChild (i).gameObject.AddComponent<KinectUIWaitOverButton> ();
	}
}

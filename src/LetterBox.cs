/*
 * Fits the camera viewport to a 16:9 area each frame, with bars top and bottom on narrower screens
 * and at the sides on wider ones.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class LetterBox : MonoBehaviour
{
    const float NORMAL_ASPECT = 4.0f / 3.0f; //(4:3)
    const float COMPUTER_WIDE_ASPECT = 16.0f / 10.0f; //(16:10) 
    const float EPSILON = 0.01f;
	
    void Update () 
    {
        float aspect = (float)Screen.width / (float)Screen.height;

		float targetaspect = 16.0f / 9.0f;

		if (aspect < targetaspect)
		{
			// Viewport height as a fraction of the screen; for 1024x768, 1024 / 1.778 = 576, and
			// 576 / 768 = 0.75, so the rect starts at y = 0.125.
			float h = Screen.width / targetaspect;
			h /= Screen.height;
			GetComponent<Camera>().rect = new Rect(0, (1.0f - h) / 2.0f, 1.0f, h);
		}
		else if (aspect > targetaspect)
		{
			// Here h is the viewport width fraction; for 2560x1080, 1080 * 1.778 / 2560 = 0.75,
			// centred at x = 0.125.
			float h = (Screen.height * targetaspect) / Screen.width;
			GetComponent<Camera>().rect = new Rect((1.0f-h)/2.0f, 0.0f,(h),1.0f);		
		}
		else
		{
			GetComponent<Camera>().rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
		}
	}
}

using UnityEngine;

public class CursorRealSense : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // Plays the cursor animation once when the object starts.
        AnimatedUITexture animatedTexture = GetComponent<AnimatedUITexture>();
        animatedTexture.Play(AnimatedUITexture.PlaybackType.Once, 0, 0);
    }
	
	// Update is called once per frame
	void Update () 
    {
        // The RealSense hand position is applied as a local position with no conversion.
        transform.localPosition = Core.Instance.RealSense.HandScreenPosition;
	}
}

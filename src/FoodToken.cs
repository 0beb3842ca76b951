/*
 * Displays a food sprite with optional correct or incorrect markers, and animates the token toward
 * a target transform, optionally shrinking it to zero afterwards. SetFood loads the sprite by the
 * food's image name and always resets the marker state; MoveFoodTo cancels any running move before
 * snapping or starting a new one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FoodToken : MonoBehaviour
{
	public Image FoodImage;
	public Image CorrectImage;
	public Image IncorrectImage;

	public enum FoodState
	{
		None,
		Correct,
		Incorrect
	}

	private Food m_Food;
	private FoodState m_State;

	public Food Food {
		get {
			return m_Food;
		}
	}

	public void SetFood (Food food, FoodState state = FoodState.None)
	{
		m_Food = food;
		
		if( m_Food == null ) 
		{
            FoodImage.enabled = false;
        }
		else {
			// Loaded from a Resources folder by ImageName; when no sprite is found the image
			// component is disabled.
			Sprite sprite = Resources.Load<Sprite>( food.ImageName);
			
			FoodImage.enabled = (sprite != null);
			FoodImage.sprite = sprite;
		}
		
		SetState (state);
	}
	
	public void SetState (FoodState state)
	{
		m_State = state;
		
		CorrectImage.gameObject.SetActive (state == FoodState.Correct);
		IncorrectImage.gameObject.SetActive (state == FoodState.Incorrect);
	}

	/// <summary>
	/// A moveDuration of zero or less snaps both position and scale to the target; the animated
	/// path leaves scale alone unless shrinkDuration is zero or more.
	/// </summary>
	public void MoveFoodTo (Transform to, float moveDuration, float shrinkDuration = -1)
	{
		StopCoroutine ("Co_MoveFoodTo");
		
		if (moveDuration <= 0) {
			transform.position = to.position;
			transform.localScale = to.localScale;
		} else
			StartCoroutine ("Co_MoveFoodTo", new object[]{ to, moveDuration, shrinkDuration });
	}
	
	// object[] { Transform to, float moveDuration, float shrinkDuration }
	System.Collections.IEnumerator Co_MoveFoodTo (object[] args)
	{
		Transform to = (Transform)args [0];
		Vector3 fromPosition = transform.position;
		Vector3 fromScale = transform.localScale;
		float elapsedTime = 0;
		
		float moveDuration = (float)args [1];
		float shrinkDuration = (float)args [2];
		
		while (true) {
			elapsedTime += Time.deltaTime;
			// The target's position is reread every frame, so a moving target is followed; the
			// snap after the loop covers the frame where t passes 1.
			float t = elapsedTime / moveDuration;
			
			if (t >= 1)
				break;
			
			transform.position = Vector3.Lerp (fromPosition, to.position, t);
			
			yield return null;
		}
		
		transform.position = to.position;
		
		// Shrinks from the scale held when the move began down to zero; a shrinkDuration of 0 ends
		// the loop on its first frame and sets the scale to zero at once.
		if (shrinkDuration >= 0) {
			Vector3 toScale = Vector3.zero;
			
			elapsedTime = 0;
			while (true) {
				elapsedTime += Time.deltaTime;
				float t = elapsedTime / shrinkDuration;
				
				if (t >= 1)
					break;
				
				transform.localScale = Vector3.Lerp (fromScale, toScale, t);
				
				yield return null;
			}
			
			transform.localScale = toScale;
		}
	}
}

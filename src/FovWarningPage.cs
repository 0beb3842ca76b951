/*
 * Checks the tracked head position from the depth camera every frame and coaches the player back
 * into view. The code turns the head offset into angles, places and scales a user icon inside the
 * background, and raises at most one warning. Warnings are checked in order: horizontal angle,
 * vertical angle, too close, then too far. When no head position is valid, it waits
 * ShowMissingDelay before showing a face-not-found error. Without StayVisible the panel appears
 * only while a warning or that error is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class FovWarningPage : TransitionPage
{
	public Image Background;
	public Image User;
	public Text Text;
	public Text Details;
	public Text Debug;

	public Image WarningHighlight;

	public Sprite UserFovOk;
	public Sprite UserFovWarning;
	public Sprite UserFovError;

	// Arrows
	public Transform Missing;
	public Transform MoveForward;
	public Transform MoveBack;
	public Transform MoveLeft;
	public Transform MoveRight;
	public Transform MoveUp;
	public Transform MoveDown;

	public bool ShowDebug;
	public bool StayVisible;

	/// <summary>
	/// Head positions are divided by this value, so the default -1 on x flips left and right.
	/// </summary>
	public Vector3 WorldScale = new Vector3(-1f, 1f, 1f);

	public Vector2 FovBounds = new Vector2(30f, 25f);           // Half FOV, What real sense indicates the max FOV left, right, up, down
	public Vector2 FovThreshold = new Vector2(20f, 15f);        // Half FOV, The red zone
	/// <summary>
	/// Head distance band: at or below x the player is told to move away, at or above y to move
	/// closer, and the icon scale runs from 1 down to 0.5 across it.
	/// </summary>
	public Vector2 DistanceThreshold = new Vector2(500f, 1000f);

	public float ShowMissingDelay = 0.5f;
	/// <summary>
	/// Counts down while no head position is valid and resets to ShowMissingDelay on every valid
	/// frame. It starts at 0, so a face missing on the first frame shows the error at once.
	/// </summary>
	private float m_ShowMissingDelayRemaining;

	/// <summary>
	/// Only the background and user icon are toggled; hiding also clears the debug text and every
	/// warning.
	/// </summary>
	private void SetVisible(bool visible)
	{
		Background.gameObject.SetActive(visible);
		User.gameObject.SetActive(visible);

		if (!visible)
		{
			Debug.text = string.Empty;
			ResetWarning();
		}
	}

	private void ResetWarning()
	{
		Text.text = string.Empty;
		Details.text = string.Empty;

		if (WarningHighlight != null)
		{
			WarningHighlight.color = new Color(1f, 1f, 1f, 1f);
		}

		User.sprite = UserFovOk;
		User.color = Color.green;

		Missing.gameObject.SetActive(false);
		MoveLeft.gameObject.SetActive(false);
		MoveRight.gameObject.SetActive(false);
		MoveForward.gameObject.SetActive(false);
		MoveBack.gameObject.SetActive(false);
		MoveUp.gameObject.SetActive(false);
		MoveDown.gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		SetVisible(false);
	}

	protected override void Update()
	{
		base.Update();

		// If the camera data is invalid but nothing is paused, neither branch runs and the last
		// state stays on screen.
		if (Core.Instance.Paused || CylavelRealSense.Instance.FacePaused)
		{
			SetVisible(false);
		}
		else if (CylavelRealSense.Instance.IsValid && !CylavelRealSense.Instance.FacePaused)
		{
			if (StayVisible)
			{
				SetVisible(true);
			}

			Vector3 headPos = CylavelRealSense.Instance.HeadWorldPosition;
			Vector3 faceAngles = CylavelRealSense.Instance.FaceEulerAngles;
			
			headPos.x /= WorldScale.x;
			headPos.y /= WorldScale.y;
			headPos.z /= WorldScale.z;
			
			Vector2 colorFov = CylavelRealSense.Instance.FovColor;
			Vector2 depthFov = CylavelRealSense.Instance.FovDepth;
			Vector2 minFov;

			minFov = new Vector2();

			// Head angle in degrees off the camera axis; for example x 100 and z 600 give
			// atan(0.167), about 9.5°.
			Vector2 headFov = new Vector2(
				Mathf.Atan(headPos.x / headPos.z) * 180.0f / Mathf.PI,
				Mathf.Atan(headPos.y / headPos.z) * 180.0f / Mathf.PI);

			bool showWarning = false;

			if (ShowDebug && Core.Instance.EnableDebugging)
			{
				string debugText = string.Empty;

				if (CylavelRealSense.Instance.HeadPosValid)
				{
					debugText += string.Format("Face Pos: {0:0.00}, {1:0.00}, {2:0.00}\n", headPos.x, headPos.y, headPos.z);
				}
				else
				{
					debugText += "Face Pos:  None\n";
				}

				if (CylavelRealSense.Instance.FaceAnglesValid)
				{
					debugText += string.Format("Face Angle: {0:0.0}, {1:0.0}, {2:0.0}\n", faceAngles.x, faceAngles.y, faceAngles.z);
				}
				else
				{
					debugText += "Face Angle:  None\n";
				}

				debugText += string.Format("Face Fov: {0:0.0}, {1:0.0}\n", headFov.x, headFov.y);
				debugText += string.Format("Color Fov: {0:0.0}, {1:0.0}\n", colorFov.x, colorFov.y);
				debugText += string.Format("Depth Fov: {0:0.0}, {1:0.0}\n", depthFov.x, depthFov.y);

				if (CylavelRealSense.Instance.BlobPosValid)
				{
					Vector3 blobCenterPos = CylavelRealSense.Instance.BlobPosCenter;
					Vector3 blobClosestPos = CylavelRealSense.Instance.BlobPosClosest;

					debugText += string.Format("Blob Center: {0:0.00}, {1:0.00}, {2:0.00}\n", blobCenterPos.x, blobCenterPos.y, blobCenterPos.z);
					debugText += string.Format("Blob Closest: {0:0.00}, {1:0.00}, {2:0.00}\n", blobClosestPos.x, blobClosestPos.y, blobClosestPos.z);
				}
				else
				{
					debugText += string.Format("Blob Center: {0:0.00}, {1:0.00}, {2:0.00}\n", headPos.x, headPos.y, headPos.z);
					debugText += string.Format("Blob Closest: {0:0.00}, {1:0.00}, {2:0.00}\n", headPos.x, headPos.y, headPos.z);
				}

				Debug.text = debugText;
			}
			else
			{
				Debug.text = string.Empty;
			}

			if (CylavelRealSense.Instance.HeadPosValid)
			{
				Vector3 localPos;

				localPos = new Vector3();
				// The icon's range uses the narrowest of the color FOV, the depth FOV and
				// FovBounds.
				minFov.x = Mathf.Min(colorFov.x, depthFov.x, FovBounds.x);
				minFov.y = Mathf.Min(colorFov.y, depthFov.y, FovBounds.y);

				// Half the slack between background and icon, times headFov over half of minFov.
				// With minFov 30 and headFov 9.5, the icon sits 0.63 of the way to the edge, and
				// past 15° it goes beyond the edge.
				localPos.x = (Background.rectTransform.rect.width - User.rectTransform.rect.width) / 2.0f * headFov.x / (minFov.x / 2.0f);
				localPos.y = (Background.rectTransform.rect.height - User.rectTransform.rect.height) / 2.0f * headFov.y / (minFov.y / 2.0f);

				User.transform.localPosition = localPos;

				// With the default band, z 500 gives 1, z 750 gives 0.75 and z 1000 gives 0.5;
				// anything nearer than 500 grows above 1.
				float scale = 1.0f - 0.5f * (headPos.z - DistanceThreshold.x) / (DistanceThreshold.y - DistanceThreshold.x);

				User.transform.localScale = new Vector3(scale, scale, scale);

				// Cleared on every valid frame so that only the first matching warning below is
				// shown.
				ResetWarning();

				// Compared against half the threshold, so with the default 20 the warning starts
				// at 10°. A negative angle shows the right arrow and a positive one the left.
				if (Mathf.Abs(headFov.x) >= FovThreshold.x / 2.0f)
				{
					showWarning = true;

					if (WarningHighlight != null)
					{
						WarningHighlight.color = new Color(1f, 0f, 0f, 1f);
					}

					if (headFov.x < 0.0f)
					{
						MoveRight.gameObject.SetActive(true);
						Text.text = "Move Right";
						Details.text = "Move your head to the right.";
					}
					else
					{
						MoveLeft.gameObject.SetActive(true);
						Text.text = "Move Left";
						Details.text = "Move your head to the left.";
					}
				}
				else if (Mathf.Abs(headFov.y) >= FovThreshold.y / 2.0f)
				{
					showWarning = true;

					if (WarningHighlight != null)
					{
						WarningHighlight.color = new Color(1f, 0f, 0f, 1f);
					}

					// A negative vertical angle asks the player to move up, and a positive one to
					// move down.
					if (headFov.y < 0.0f)
					{
						MoveUp.gameObject.SetActive(true);
						Text.text = "Move Up";
						Details.text = "Move your head up higher.";
					}
					else
					{
						MoveDown.gameObject.SetActive(true);
						Text.text = "Move Down";
						Details.text = "Move your head down lower.";
					}
				}
				else if (headPos.z <= DistanceThreshold.x)
				{
					showWarning = true;

					if (WarningHighlight != null)
					{
						WarningHighlight.color = new Color(1f, 0f, 0f, 1f);
					}
					MoveBack.gameObject.SetActive(true);
					Text.text = "Move Away";
					Details.text = "Move your head away from the camera.";
				}
				else if (headPos.z >= DistanceThreshold.y)
				{
					showWarning = true;

					if (WarningHighlight != null)
					{
						WarningHighlight.color = new Color(1f, 0f, 0f, 1f);
					}
					MoveForward.gameObject.SetActive(true);
					Text.text = "Move Closer";
					Details.text = "Move your head closer to the camera.";
				}

				if (showWarning)
				{
					User.sprite = UserFovWarning;
					User.color = Color.yellow;
				}

				// Without StayVisible the panel appears only while a warning is active.
				if (!StayVisible)
				{
					SetVisible(showWarning);
				}
				m_ShowMissingDelayRemaining = ShowMissingDelay;
			}
			else
			{
				// Until the delay runs out, only a log line is written each frame.
				m_ShowMissingDelayRemaining -= Time.deltaTime;
				if (m_ShowMissingDelayRemaining < 0)
				{
					ResetWarning();

					if (WarningHighlight != null)
					{
						WarningHighlight.color = new Color(1f, 0f, 0f, 1f);
					}
					Missing.gameObject.SetActive(true);
					Text.text = "Face not found";
					Details.text = "The RealSense camera does not see your face.  Please move back in front of the RealSense camera.";
					SetVisible(true);

					User.sprite = UserFovError;
					User.color = Color.red;
				}
				else
				{
					UnityEngine.Debug.Log(string.Format("Face Not Found:  Waiting for {0}", m_ShowMissingDelayRemaining));
				}
			}
		}
	}
}

/*
 * Runs one lane-dodging ship run as a stage. StartStage resets the counters, saves the camera pose
 * and snapshots the three lane poses, then starts a chain of coroutines by name. Co_PlayIntro
 * shows an optional dialogue, unpauses face or hand sensing and flies the ship in. Co_PlayGame
 * advances distance on each unpaused frame and picks a lane from Kinect body, RealSense head or
 * hand, or the arrow keys, then eases the ship there. Co_PlayOutro wipes the set away, waits for
 * the summary page, shows a result dialogue and calls EndStage, which pops the stage's pages and
 * restores the camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class RunnerStage : Stage
{
    /// <summary>
    /// Lane choices. Their int values 0, 1 and 2 are ordered so the arrow-key branch can clamp with
    /// Mathf.Max and Mathf.Min; Top, Middle and Bottom send the ship to the left, center and right
    /// lane poses.
    /// </summary>
    private enum ShipLocation
    {
        Top,
        Middle,
        Bottom
    }

    /// <summary>
    /// Scene set holding the ship, lanes, camera marker, effects and distance counters; StartStage
    /// dereferences it throughout, so it must be assigned first.
    /// </summary>
    private RunnerSet m_RunnerSet;
	private int m_SeedsCollected;
	private int m_CoinsCollected;
	/// <summary>
	/// Setting this true between frames ends the Co_PlayGame loop; Co_PlayGame clears it when play
	/// begins.
	/// </summary>
	private bool m_ShipDestroyed;

    /// <summary>
    /// Camera pose from before the stage, captured in StartStage and put back in EndStage.
    /// </summary>
    private Vector3 m_CameraPosSave;
    private Quaternion m_CameraRotSave;

    /// <summary>
    /// World-space lane poses snapshotted in StartStage while the set sits at the origin; lane
    /// moves aim at these copies, not the live transforms.
    /// </summary>
    private Vector3 m_LeftLane_Pos;
    private Quaternion m_LeftLane_Rot;
    private Vector3 m_CenterLane_Pos;
    private Quaternion m_CenterLane_Rot;
    private Vector3 m_RightLane_Pos;
    private Quaternion m_RightLane_Rot;

    /// <summary>
    /// Distance gained per second of unpaused play; at 10 and 60 frames per second each frame adds
    /// about 0.167.
    /// </summary>
    public float ShipBaseSpeed = 10.0f;
    /// <summary>
    /// Seconds a lane change takes; it is also the divisor of the move progress, so it must stay
    /// above zero.
    /// </summary>
    public float ShipLaneChangeDuration = 0.2f;

    public bool UseHeadTracking = true;

    /// <summary>
    /// Width of the middle-lane band for hand x, in the units of HandWorldPosition; Co_PlayGame
    /// halves both this and the padding to build its thresholds.
    /// </summary>
    public float HandMovementZoneWidth = 0.125f;
    public float HandMovementZonePadding = 0.033f;
    
    /// <summary>
    /// Each vector is a closed [x, y] range of the mirrored head x. A value in the gaps between
    /// ranges, such as -20, matches no zone and keeps the current lane.
    /// </summary>
    public Vector2 HeadZoneLeft = new Vector2(-500.0f, -25.0f);
    public Vector2 HeadZoneMiddle = new Vector2(-15.0f, 15.0f);
    public Vector2 HeadZoneRight = new Vector2(25.0f, 500.0f);
    
    /// <summary>
    /// Closed [x, y] ranges of the Kinect SpineShoulder x; the gaps, such as -0.4 to -0.2, leave
    /// the lane unchanged so small sway near a border does not flip lanes.
    /// </summary>
    public Vector2 BodyZoneLeft = new Vector2(-2.0f, -0.4f);
    public Vector2 BodyZoneMiddle = new Vector2(-0.2f, 0.2f);
    public Vector2 BodyZoneRight = new Vector2(0.4f, 2.0f);

    public AudioClip BackgroundMusic;

    public AudioClip LaserSound;

    public AudioClip MoveSound;
    public AudioClip EnterScreenSound;
    public AudioClip MessageSound;

    public GameObject CoinPickupFxPrefab;
    public GameObject SeedPickupFxPrefab;
    public GameObject ExplosionFxPrefab;

    [HideInInspector]
    public Dialogue IntroDialogue;

    [HideInInspector]
    public Dialogue SuccessDialogue;

    [HideInInspector]
    public Dialogue FailureDialogue;

    /// <summary>
    /// Set by the summary page when Backspace is pressed; cleared in StartStage.
    /// </summary>
    [HideInInspector]
    public bool RestartRequested;

    public RunnerSet RunnerSet
    {
        get { return m_RunnerSet; } 
        set { m_RunnerSet = value; }
    }

	public int SeedsCollected
	{
		get { return m_SeedsCollected; }
		// Also writes the value to the HUD seed counter, so every assignment, including the reset
		// to zero, refreshes the display.
		set
		{
			m_SeedsCollected = value;

			HudPage Hud = Core.Instance.PageSet.GetPage<HudPage>();
			Hud.TotalSeeds.text = m_SeedsCollected.ToString();
		}
	}

	public int CoinsCollected
	{
		get { return m_CoinsCollected; }
		// Mirrors the HUD coin counter the same way.
		set
		{
			m_CoinsCollected = value;
			
			HudPage Hud = Core.Instance.PageSet.GetPage<HudPage>();
			Hud.TotalCoins.text = m_CoinsCollected.ToString();
		}
	}

	public bool ShipDestroyed
	{
		get { return m_ShipDestroyed; }
		set { m_ShipDestroyed = value; }
	}

	public bool Success
	{
		// Depends only on distance, so a run stopped by ShipDestroyed before the end counts as a
		// failure.
		get { return m_RunnerSet.DistanceTraveled >= m_RunnerSet.TotalDistance; }
	}

	// Use this for initialization
	protected void Start() 
    {
	}

	public override void StartStage()
	{
        base.StartStage();

        // Assigning through the properties clears the HUD counters as well.
        SeedsCollected = 0;
		CoinsCollected = 0;
        RestartRequested = false;

        Core.Instance.GameCamera.transform.rotation = Quaternion.identity;

        Core.Instance.GalaxyFX.SetActive(false);

        // The set is activated and returned to the origin before the lanes are read, because the
        // outro leaves it 1000 units down.
        m_RunnerSet.gameObject.SetActive(true);
        m_RunnerSet.Reset();

        m_RunnerSet.transform.position = Vector3.zero;

        // Captured after the set is back at the origin so the targets match where the lanes sit
        // during play.
        m_LeftLane_Pos = m_RunnerSet.LeftLane.position;
        m_LeftLane_Rot = m_RunnerSet.LeftLane.rotation;
        m_CenterLane_Pos = m_RunnerSet.CenterLane.position;
        m_CenterLane_Rot = m_RunnerSet.CenterLane.rotation;
        m_RightLane_Pos = m_RunnerSet.RightLane.position;
        m_RightLane_Rot = m_RunnerSet.RightLane.rotation;

        Core.Instance.PageSet.GetPage<HudPage>().SetShipPosition(0);

        // Saved before the camera jumps to the marker; EndStage restores these.
        m_CameraPosSave = Camera.main.transform.position;
        m_CameraRotSave = Camera.main.transform.rotation;

        Camera.main.transform.position = m_RunnerSet.CameraMarker.position;
        Camera.main.transform.rotation = m_RunnerSet.CameraMarker.rotation;

        m_RunnerSet.Ship.gameObject.SetActive(true);
        // Parks the ship behind the view; Co_PlayIntro then lerps it from z -15 to 0.
        m_RunnerSet.Ship.transform.position = new Vector3(0.0f, 0.0f, -20.0f);
        m_RunnerSet.FX.gameObject.SetActive(true);

        AudioManager.Instance.Music.PlayUnique(BackgroundMusic, true);

        // Started by name so the matching StopCoroutine strings in EndStage and Co_PlayOutro can
        // stop it; every later phase is chained the same way.
        StartCoroutine("Co_PlayIntro");
	}

	public override void EndStage()
	{
        // Sensing is paused first so no warning coroutine or lane logic reacts while the stage
        // tears down.
        Core.Instance.RealSense.FacePaused = true;
        Core.Instance.RealSense.HandPaused = true;

        // Stopping each phase by name covers an EndStage call from any phase, so no later
        // coroutine pushes pages or moves the camera afterwards.
        StopCoroutine("Co_PlayIntro");
        StopCoroutine("Co_PlayGame");
        StopCoroutine("Co_PlayOutro");
        StopCoroutine("Co_LookForHand");
        StopCoroutine("Co_LookForFace");

        // Pop dialog, shields, fov warning, and other possible pages
        PageSet Set = Core.Instance.PageSet;
        Debug.Log("Page == " + Set.CurrentPage.gameObject.name);
        // Pops while the top page is one of this stage's pages (sensor prompts, dialogue,
        // warnings, runner HUD, summaries); the first page not in the list ends the loop, and
        // pages beneath it stay.
        while (Set.CurrentPage == Set.GetPage("HandWavePage") ||
        Set.CurrentPage == Set.GetPage("HandRaisePage") ||
        Set.CurrentPage == Set.GetPage("FaceRecognitionPage") ||
        Set.CurrentPage == Set.GetPage("HandRecognitionPage") ||
        Set.CurrentPage == Set.GetPage<DialoguePage>() ||
        Set.CurrentPage == Set.GetPage<FaceWarningPage>() ||
        Set.CurrentPage == Set.GetPage<HandWarningPage>() ||
        Set.CurrentPage == Set.GetPage<RunnerPage>() ||
        Set.CurrentPage == Set.GetPage<RunnerSummaryPage>() ||
        Set.CurrentPage == Set.GetPage<RunnerSummary3dPage>())
        {
            Set.Pop();
        }

        AudioManager.Instance.Stop(BackgroundMusic);

        // Restores the pose saved in StartStage before the set and ship are hidden.
        Camera.main.transform.position = m_CameraPosSave;
        Camera.main.transform.rotation = m_CameraRotSave;

        m_RunnerSet.gameObject.SetActive(false);
        m_RunnerSet.transform.position = Vector3.zero;
        m_RunnerSet.Ship.gameObject.SetActive(false);
        m_RunnerSet.FX.gameObject.SetActive(false);
        Core.Instance.GalaxyFX.SetActive(true);

        base.EndStage();
    }

    /// <summary>
    /// Checks every frame and pushes the hand warning once the hand has been missing for
    /// HandWarningTimeout seconds of consecutive unpaused, input-enabled frames.
    /// </summary>
    private IEnumerator Co_LookForHand()
    {
        int LastFrame = -1;
        float Timeout = 0.0f;
        while (true)
        {
            if (!Core.Instance.Paused && Core.Instance.InputEnabled && !Core.Instance.RealSense.HandDetected)
            {
                // LastFrame equals the previous frame only if the hand was also missing then; a
                // frame where it was seen, or where play was paused, breaks the chain, and the
                // next missing frame reloads the full timeout. Example: with 2 s, a loss of 1.5 s
                // followed by one seen frame starts over at 2 s.
                if (LastFrame != (Time.frameCount - 1))
                {
                    Timeout = Core.Instance.HandWarningTimeout;
                    LastFrame = Time.frameCount;
                }
                else
                {
                    Timeout -= Time.deltaTime;
                    LastFrame = Time.frameCount;

                    if (Timeout <= 0.0f)
                    {
                        // Resetting LastFrame makes the next missing frame start a fresh
                        // countdown, so the warning is pushed again after another full timeout if
                        // the hand stays lost.
                        LastFrame = -1;
                        Timeout = 0.0f;
                        Core.Instance.PageSet.GetPage<HandWarningPage>().Push();
                    }
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Same counting as Co_LookForHand, but for the face and FaceWarningTimeout.
    /// </summary>
    private IEnumerator Co_LookForFace()
    {
        int LastFrame = -1;
        float Timeout = 0.0f;
        while (true)
        {
            if (!Core.Instance.Paused && Core.Instance.InputEnabled && !Core.Instance.RealSense.FaceDetected)
            {
                if (LastFrame != (Time.frameCount - 1))
                {
                    Timeout = Core.Instance.FaceWarningTimeout;
                    LastFrame = Time.frameCount;
                }
                else
                {
                    Timeout -= Time.deltaTime;
                    LastFrame = Time.frameCount;

                    if (Timeout <= 0.0f)
                    {
                        LastFrame = -1;
                        Timeout = 0.0f;
                        Core.Instance.PageSet.GetPage<FaceWarningPage>().Push();
                    }
                }
            }

            yield return null;
        }
    }

    private IEnumerator Co_PlayIntro()
    {
		HudPage Hud = Core.Instance.PageSet.GetPage<HudPage>();
		Hud.SetupRunnerTransition();
        Hud.TransitionIn();

        // Quick play skips the dialogue. Otherwise it plays when it has lines and is either
        // repeatable or not yet shown, and it is marked shown only after the page's enumerator
        // finishes.
        if (!Core.Instance.EnableQuickPlay)
        {
            if (IntroDialogue.Lines.Length > 0)
            {
                if (!IntroDialogue.ShowOnce || !IntroDialogue.WasShown)
                {
                    DialoguePage Dialogue = Core.Instance.PageSet.GetPage<DialoguePage>();
                    Dialogue.Dialogue = IntroDialogue;
                    yield return StartCoroutine(Dialogue.ShowPageEnumerator());
                    IntroDialogue.WasShown = true;
                }
            }
        }

        // Only the sensor that will drive the lanes is unpaused here.
        if (UseHeadTracking)
            Core.Instance.RealSense.FacePaused = false;
        else
            Core.Instance.RealSense.HandPaused = false;

        Core.Instance.PageSet.GetPage<FovWarningPage>().StayVisible = true;
        CylavelKinect2InputModule.Instance.EnableCursor = false;

        // Fly-in progress is t = 1 - left/duration, so after 0.25 s of 0.5 s the ship is halfway,
        // at z -7.5. On the last frame left can drop below zero, giving t above 1, which
        // Vector3.Lerp clamps to the target.
        float shipMoveDuration = 0.5f;
        float shipMoveTimeLeft = shipMoveDuration;

        Vector3 shipFrom = new Vector3(0.0f, 0.0f, -15.0f);
        Vector3 shipTo = new Vector3(0.0f, 0.0f, 0.0f);

        AudioManager.Instance.FX.Play(EnterScreenSound);

        while(shipMoveTimeLeft > 0.0f)
        {
            shipMoveTimeLeft -= Time.deltaTime;

            float t = 1.0f - (shipMoveTimeLeft / shipMoveDuration);

            m_RunnerSet.Ship.transform.position = Vector3.Lerp(shipFrom, shipTo, t);

            yield return null;
        }

        // The game loop starts only after the fly-in completes.
        StartCoroutine("Co_PlayGame");

        yield break;
    }

    /// <summary>
    /// Parented to the set so the explosion travels with it, including during the outro wipe.
    /// </summary>
    public void SpawnExplosion(Transform at)
    {
        if (ExplosionFxPrefab != null)
        {
            GameObject obj = (GameObject)GameObject.Instantiate(ExplosionFxPrefab);
            Explosion exp = obj.GetComponent<Explosion>();
            obj.transform.parent = m_RunnerSet.transform;
            exp.Spawn(at);
        }
    }

    /// <summary>
    /// A prefab without a ParticleSystem is destroyed at once. Clear followed by Simulate with
    /// restart over a near-zero time puts the system back at its start before Play, and parenting
    /// to the set makes the effect move with it.
    /// </summary>
    public void SpawnCoinEffect(Transform at)
    {
        if (CoinPickupFxPrefab != null)
        {
            GameObject go = (GameObject)GameObject.Instantiate(CoinPickupFxPrefab.gameObject);
            ParticleSystem ps = go.GetComponent<ParticleSystem>();
            if (ps != null)
            {
                go.transform.parent = m_RunnerSet.transform;
                go.transform.position = at.position;
                go.transform.localScale = Vector3.one;
                ps.Clear();
                ps.Simulate(0.00001f, true, true);
                ps.Play();
            }
            else
                GameObject.Destroy(go);
        }
    }

    /// <summary>
    /// Same steps as SpawnCoinEffect, using the seed prefab.
    /// </summary>
    public void SpawnSeedEffect(Transform at)
    {
        if (SeedPickupFxPrefab != null)
        {
            GameObject go = (GameObject)GameObject.Instantiate(SeedPickupFxPrefab.gameObject);
            ParticleSystem ps = go.GetComponent<ParticleSystem>();
            if (ps != null)
            {
                go.transform.parent = m_RunnerSet.transform;
                go.transform.position = at.position;
                go.transform.localScale = Vector3.one;
                ps.Clear();
                ps.Simulate(0.00001f, true, true);
                ps.Play();
            }
            else
                GameObject.Destroy(go);
        }
    }

    /// <summary>
    /// Makes one pass per frame until the ship is destroyed or DistanceTraveled reaches
    /// TotalDistance; lane input is sampled only while no lane move is in progress.
    /// </summary>
    private IEnumerator Co_PlayGame()
    {
        ShipLocation location = ShipLocation.Middle;

        float shipMoveTimeLeft = 0.0f;

        Vector3 shipFromPos = Vector3.zero;
        Quaternion shipFromRot = Quaternion.identity;

        float cameraFromX = 0.0f;

        RunnerPage runnerPage = Core.Instance.PageSet.GetPage<RunnerPage>();
        runnerPage.Push();

        // Watches only the sensor chosen in the intro; Co_PlayOutro and EndStage stop both by
        // name.
        if (UseHeadTracking)
            StartCoroutine("Co_LookForFace");
        else
            StartCoroutine("Co_LookForHand");

        // The collider is on only for the run and is turned off after the loop, so nothing hits
        // the ship during the outro.
        m_RunnerSet.Ship.GetComponent<Collider>().enabled = true;
        
        m_ShipDestroyed = false;

		while (!m_ShipDestroyed && m_RunnerSet.DistanceTraveled < m_RunnerSet.TotalDistance)
		{
            // A paused frame skips everything, so distance, input and lane moves all freeze.
            if (Core.Instance.Paused)
            {
                yield return null;
                continue;
            }

			// Calc distance traveled
			float DeltaDistance = Time.deltaTime * ShipBaseSpeed;

			m_RunnerSet.DistanceTraveled += DeltaDistance;
            // HUD progress is the fraction covered, for example 30 of 120 gives 0.25.
            Core.Instance.PageSet.GetPage<HudPage>().SetShipPosition(m_RunnerSet.DistanceTraveled / m_RunnerSet.TotalDistance);
            
            // Cheat keys, active only with EnableCheats. L jumps straight to the outro and skips
            // the post-loop collider and meter steps. W sets the distance to the total, so the
            // loop ends as a success at its next check. S changes shields by +5, or by -5 with
            // Shift held.
            if (Core.Instance.EnableCheats && Input.GetKeyDown(KeyCode.L))
            {
                StartCoroutine("Co_PlayOutro");
                yield break;
            }
            else if (Core.Instance.EnableCheats && Input.GetKeyDown(KeyCode.W))
            {
                m_RunnerSet.DistanceTraveled = m_RunnerSet.TotalDistance;
                Core.Instance.PageSet.GetPage<HudPage>().SetShipPosition(1.0f);
            }
            else if (Core.Instance.EnableCheats && Input.GetKeyDown(KeyCode.S))
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                    Core.Instance.ModifyShields(-5);
                else
                    Core.Instance.ModifyShields(5);
            }

            // Check ship location
			if (shipMoveTimeLeft <= 0)
			{
                int newShipLoc;
                // Input priority is a valid Kinect, then a valid RealSense, then the arrow keys.
                // Each sensor branch defaults to the current lane, so lost tracking or a position
                // in a zone gap keeps the ship where it is.
                if (CylavelKinect2.Instance.IsValid)
                {
                    newShipLoc = (int)location;
                    Windows.Kinect.Body body = CylavelKinect2.Instance.ActiveBody;
                    if (body != null && body.IsTracked)
                    {
                        Windows.Kinect.Joint centerJoint = body.Joints[Windows.Kinect.JointType.SpineShoulder];
                        if (centerJoint.TrackingState != Windows.Kinect.TrackingState.NotTracked)
                        {
                            Windows.Kinect.CameraSpacePoint centerPos = centerJoint.Position;
                            // The left body zone maps to Top and the right to Bottom. With the
                            // defaults, X 0.5 gives Bottom, X 0.1 gives Middle and X -0.3 matches
                            // no zone, so the lane stays.
                            if (centerPos.X >= BodyZoneLeft.x && centerPos.X <= BodyZoneLeft.y)
                            {
                                newShipLoc = (int)ShipLocation.Top;
                            }
                            else if (centerPos.X >= BodyZoneMiddle.x && centerPos.X <= BodyZoneMiddle.y)
                            {
                                newShipLoc = (int)ShipLocation.Middle;
                            }
                            else if (centerPos.X >= BodyZoneRight.x && centerPos.X <= BodyZoneRight.y)
                            {
                                newShipLoc = (int)ShipLocation.Bottom;
                            }
                        }
                    }
                }
                else if (CylavelRealSense.Instance.IsValid)
                {
                    if (UseHeadTracking)
                    {
                        // Check face
                        newShipLoc = (int)location;
                        if (CylavelRealSense.Instance.HeadPosValid)
                        {
                            Vector3 headPos = CylavelRealSense.Instance.HeadWorldPosition;
                            // Head x is negated before the zone test, so the HeadZone ranges apply
                            // to the mirrored value.
                            headPos.x *= -1.0f;

                            if (headPos.x >= HeadZoneLeft.x && headPos.x <= HeadZoneLeft.y)
                            {
                                newShipLoc = (int)ShipLocation.Top;
                            }
                            else if (headPos.x >= HeadZoneMiddle.x && headPos.x <= HeadZoneMiddle.y)
                            {
                                newShipLoc = (int)ShipLocation.Middle;
                            }
                            else if (headPos.x >= HeadZoneRight.x && headPos.x <= HeadZoneRight.y)
                            {
                                newShipLoc = (int)ShipLocation.Bottom;
                            }
                        }
                    }
                    else
                    {
                        // Check hand
                        newShipLoc = (int)location;
                        if (CylavelRealSense.Instance.HandDetected)
                        {
                            Vector3 handPos = CylavelRealSense.Instance.HandWorldPosition;

                            // With the defaults the half width is 0.0625 and the half padding
                            // 0.0165. Hand x above 0.079 gives Top, below -0.079 gives Bottom, and
                            // strictly between -0.046 and 0.046 gives Middle; the bands in between
                            // keep the current lane.
                            float halfZoneWidth = HandMovementZoneWidth * 0.5f;
                            float halfZonePadding = HandMovementZonePadding * 0.5f;

                            if (handPos.x > (halfZoneWidth + halfZonePadding))
                            {
                                newShipLoc = (int)ShipLocation.Top;
                            }
                            else if (handPos.x < -(halfZoneWidth + halfZonePadding))
                            {
                                newShipLoc = (int)ShipLocation.Bottom;
                            }
                            else if (handPos.x > -(halfZoneWidth - halfZonePadding) && handPos.x < (halfZoneWidth - halfZonePadding))
                            {
                                newShipLoc = (int)ShipLocation.Middle;
                            }
                        }
                    }
                }
				else if(Input.GetKeyDown(KeyCode.LeftArrow))
				{
                    // Each press steps one lane and is clamped at the ends, so LeftArrow while at
                    // Top stays at Top.
                    newShipLoc = Mathf.Max((int)ShipLocation.Top, (int)location - 1);
				}
                else if (Input.GetKeyDown(KeyCode.RightArrow))
				{
                    newShipLoc = Mathf.Min((int)ShipLocation.Bottom, (int)location + 1);
				}
                else
                {
                    newShipLoc = (int)location;
                }

                // Check for ship location change
				if (newShipLoc < (int)location)
				{
					location = (ShipLocation) newShipLoc;
					
					shipMoveTimeLeft = ShipLaneChangeDuration;
                    shipFromPos = m_RunnerSet.Ship.transform.position;
                    shipFromRot = m_RunnerSet.Ship.transform.rotation;
                    cameraFromX = Camera.main.transform.position.x;
					
					AudioManager.Instance.FX.Play(MoveSound);
				}
				else if (newShipLoc > (int)location)
				{
					location = (ShipLocation) newShipLoc;
					
					shipMoveTimeLeft = ShipLaneChangeDuration;
                    shipFromPos = m_RunnerSet.Ship.transform.position;
                    shipFromRot = m_RunnerSet.Ship.transform.rotation;
                    cameraFromX = Camera.main.transform.position.x;
					
					AudioManager.Instance.FX.Play(MoveSound);
				}
			}

            // Process ship location change
			if (shipMoveTimeLeft > 0)
			{
				shipMoveTimeLeft -= Time.deltaTime;
				
				Vector3 shipToPos;
                Quaternion shipToRot;

                if (location == ShipLocation.Top)
				{
                    shipToPos = m_LeftLane_Pos;
                    shipToRot = m_LeftLane_Rot;
				}
                else if(location == ShipLocation.Middle)
				{
                    shipToPos = m_CenterLane_Pos;
                    shipToRot = m_CenterLane_Rot;
				}
				else
				{
                    shipToPos = m_RightLane_Pos;
                    shipToRot = m_RightLane_Rot;
				}
				
                float t = 1.0f - (shipMoveTimeLeft / ShipLaneChangeDuration);
                t = m_RunnerSet.Ship.LaneChange.Evaluate(t);
				
				// Once left goes below zero, the raw t passes 1, and both Lerp calls clamp their
				// input to the 0 to 1 range.
				m_RunnerSet.Ship.transform.position = Vector3.Lerp(shipFromPos, shipToPos, t);
                m_RunnerSet.Ship.transform.rotation = Quaternion.Lerp(shipFromRot, shipToRot, t);
			}

			yield return null;
		}

        m_RunnerSet.Ship.GetComponent<Collider>().enabled = false;

        Core.Instance.CarbsMeter.SetValue(Core.Instance.Carbs, 0.0f);
        Core.Instance.VitaminsMeter.SetValue(Core.Instance.Vitamins, 0.0f);
        Core.Instance.ProteinMeter.SetValue(Core.Instance.Protein, 0.0f);
        Core.Instance.FiberMeter.SetValue(Core.Instance.Fiber, 0.0f);
        Core.Instance.FatMeter.SetValue(Core.Instance.Fat, 0.0f);

        StartCoroutine("Co_PlayOutro");

        yield break;
    }

	private IEnumerator Co_PlayOutro()
    {
        // Sensor watchers and sensing stop before anything else, so no warning page appears over
        // the outro.
        StopCoroutine("Co_LookForHand");
        StopCoroutine("Co_LookForFace");

        Core.Instance.RealSense.FacePaused = true;
        Core.Instance.RealSense.HandPaused = true;

        // Remove runner page
        Core.Instance.PageSet.GetPage<RunnerPage>().Pop();
        // Leaves a second after the runner page is removed before the HUD transitions out.
        yield return new WaitForSeconds(1.0f);
        
        HudPage hudPage = Core.Instance.PageSet.GetPage<HudPage>();
        hudPage.TransitionOut();

        // Wipe up the runner set and camera position
        float wipeDuration = 0.5f;
        float wipeElapsedTime = 0.0f;

        // Over 0.5 s the set drops 1000 units while the camera descends to y 0, and its look point
        // slides from straight ahead of the current view to 10 units in front at y 0.
        Vector3 setFrom = m_RunnerSet.transform.localPosition;
        Vector3 setTo = setFrom + new Vector3(0.0f, -1000.0f, 0.0f);

        Vector3 cameraFrom = Camera.main.transform.localPosition;
        Vector3 cameraTo = new Vector3(cameraFrom.x, 0.0f, cameraFrom.z);

        Vector3 cameraLookFrom = Camera.main.transform.localPosition + Camera.main.transform.forward;
        Vector3 cameraLookTo = new Vector3(cameraTo.x, 0.0f, cameraTo.z + 10.0f);

        // The loop runs while elapsed <= duration, so the last frame can see t above 1; Lerp
        // clamps it, and the final values are also assigned after the loop.
        while (wipeElapsedTime <= wipeDuration)
        {
            wipeElapsedTime += Time.deltaTime;
            float t = wipeElapsedTime / wipeDuration;

            m_RunnerSet.transform.localPosition = Vector3.Lerp(setFrom, setTo, t);

            Camera.main.transform.localPosition = Vector3.Lerp(cameraFrom, cameraTo, t);
            Camera.main.transform.LookAt(Vector3.Lerp(cameraLookFrom, cameraLookTo, t));

            yield return null;
        }

        m_RunnerSet.transform.localPosition = setTo;

        Camera.main.transform.localPosition = cameraTo;
        Camera.main.transform.LookAt(cameraLookTo);

        m_RunnerSet.Ship.gameObject.SetActive(false);
        m_RunnerSet.FX.gameObject.SetActive(false);
        m_RunnerSet.gameObject.SetActive(false);

        Core.Instance.GalaxyFX.SetActive(true);

        CylavelKinect2InputModule.Instance.EnableCursor = true;

        // Counts TransitionOutEnd events from the summary page, waits for the first one, then
        // detaches the handler so later transitions no longer touch this closure.
        int transitionCount = 0;
        PageEventHandler transitionHandler = (page) =>
        {
            transitionCount++;
        };

        RunnerSummaryPage runnerSummaryPage = Core.Instance.PageSet.GetPage<RunnerSummaryPage>();
        runnerSummaryPage.TransitionOutEnd += transitionHandler;
        runnerSummaryPage.Push();
        while (transitionCount < 1)
            yield return null;
        runnerSummaryPage.TransitionOutEnd -= transitionHandler;

        // Same test as Success; it chooses which dialogue follows.
        bool missionSuccess = m_RunnerSet.DistanceTraveled >= m_RunnerSet.TotalDistance;

        if (!Core.Instance.EnableQuickPlay)
        {
            if (missionSuccess)
            {
                if (SuccessDialogue.Lines.Length > 0)
                {
                    if (!SuccessDialogue.ShowOnce || !SuccessDialogue.WasShown)
                    {
                        DialoguePage Dialogue = Core.Instance.PageSet.GetPage<DialoguePage>();
                        Dialogue.Dialogue = SuccessDialogue;
                        yield return StartCoroutine(Dialogue.ShowPageEnumerator());
                        SuccessDialogue.WasShown = true;
                    }
                }
            }
            else
            {
                if (FailureDialogue.Lines.Length > 0)
                {
                    if (!FailureDialogue.ShowOnce || !FailureDialogue.WasShown)
                    {
                        DialoguePage Dialogue = Core.Instance.PageSet.GetPage<DialoguePage>();
                        Dialogue.Dialogue = FailureDialogue;
                        yield return StartCoroutine(Dialogue.ShowPageEnumerator());
                        FailureDialogue.WasShown = true;
                    }
                }
            }
        }

        // Runs after any dialogue, popping the remaining stage pages and restoring the camera.
        EndStage();

        yield break;
    }
}

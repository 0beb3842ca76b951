using UnityEngine;

/// <summary>
/// The runner's ship. Its collider meets asteroids, coins and seeds; RunnerStage moves it.
/// </summary>
public class Ship : MonoBehaviour
{
    /// <summary>
    /// Shapes a lane change: maps the elapsed fraction (0 to 1) to the fraction of the way done.
    /// </summary>
    public AnimationCurve LaneChange = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 1.0f));
}

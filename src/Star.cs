using UnityEngine;

/// <summary>
/// A star of the map and the missions played on it. Its missions sit under it, in the order
/// they unlock. Whether the star is open is decided by the experiment day (Core.SetupDay1/2).
/// </summary>
public class Star : MonoBehaviour
{
    public string StarTerm;
    public Mission[] Missions;

    /// <summary>
    /// Screen position of the star's button on the map page.
    /// </summary>
    public Transform MapTransform;

    /// <summary>
    /// The star's 3d map, animated by the "Open" and "Close" triggers and the "Star_OpenIdle"
    /// state.
    /// </summary>
    public GameObject StarMap;

    /// <summary>
    /// The experiment day (1 or 2) on which this star is open.
    /// </summary>
    public int Day = 1;

    [HideInInspector]
    public bool Locked;

    /// <summary>
    /// Puts every mission back to its start state; the star's own lock is left as it is.
    /// </summary>
    public void Reset()
    {
        foreach (var mission in Missions)
        {
            mission.Reset();
        }
    }
}

/*
 * Tracks whether a mission is locked and completed; Reset restores the lock from LockedOnReset.
 * The next mission is the entry after this one in the parent Star's Missions array, and
 * UnlockNextMission unlocks it, doing nothing for the last entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Mission : MonoBehaviour
{
    public string MissionTerm;
    public string FlavorTerm;
    public Transform MapTransform;

    [HideInInspector]
    public bool Completed;
    [HideInInspector]
    public bool Locked;
    public bool LockedOnReset = true;
    public bool ShowWhenLocked = true;
    public bool ShowWhenCompleted = true;

    public virtual void Reset()
    {
        Locked = LockedOnReset;
        Completed = false;
    }

    public virtual void Complete()
    {
        Completed = true;
    }

    public virtual void Unlock()
    {
        Locked = false;
    }

    public virtual Mission GetNextMission()
    {
        Star star = gameObject.GetComponentInParent<Star>();

        // If this mission is not in the array, IndexOf gives -1 and the first entry is returned.
        int index = Array.IndexOf(star.Missions, this);
        if (index < star.Missions.Length - 1)
            return star.Missions[index + 1];

        return null;
    }

    public void UnlockNextMission()
    {
        Mission mission = GetNextMission();
        if (mission != null)
            mission.Unlock();
    }
}

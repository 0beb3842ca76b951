/*
 * Mission data for an assessment level: the menu name, the intro dialogue and the stage duration.
 */
using UnityEngine;

public class AssessmentMission: Mission
{
    public string MenuName;
    public Dialogue QuickSortIntroDialogue;
    public float Duration = 60.0f;
}

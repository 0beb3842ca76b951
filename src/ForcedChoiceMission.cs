/*
 * Mission data: the menu name and intro dialogue that ForcedChoiceLevel loads.
 */
using UnityEngine;

public class ForcedChoiceMission: Mission
{
    public string MenuName;
    public Dialogue ForcedChoiceIntroDialogue;
}

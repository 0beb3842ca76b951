using UnityEngine;

/// <summary>
/// The closing mission: Core.LoadMission plays it with OutroLevel, whose stage holds the message.
/// </summary>
public class OutroMission : Mission
{
}

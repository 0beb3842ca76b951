/*
 * A mission that carries the dialogue its learning level plays.
 */
using UnityEngine;

public class LearningMission : Mission
{
    public Dialogue Dialogue;
}

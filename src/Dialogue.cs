/*
 * Serializable dialogue data: a Dialogue is an ordered array of lines, each with a panel side, a
 * text term, a speaker, a position offset and an optional support object.
 */
using UnityEngine;

[System.Serializable]
public class Line
{
    public PanelType PanelType;
    public string Text;
    public Character Character;
    public Vector3 Position;
    public GameObject SupportGameObject;
}

[System.Serializable]
public class Dialogue
{
    public bool ShowOnce;
    [HideInInspector]
    public bool WasShown;

    public Line[] Lines;
}

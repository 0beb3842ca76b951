/// <summary>
/// The dialogue panel a line shows in.
/// </summary>
public enum PanelType
{
    LeftCharacter,
    RightCharacter
}

/// <summary>
/// Which image a Kinect hand cursor shows.
/// </summary>
public enum CursorState
{
    Open,
    Closed,
    Disabled
}

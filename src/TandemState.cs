/// <summary>
/// Held by Cursor; nothing in the game sets it, so None is its only state.
/// </summary>
public enum TandemState
{
    None
}

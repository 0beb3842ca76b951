/// <summary>
/// The speaker of a dialogue line.
/// </summary>
public enum Character
{
    DocBohdie,
    DirectorScarlett
}

/// <summary>
/// Base of the pages that show the player a gesture to make (face and hand recognition and the
/// face and hand warnings). Each of them waits for its gesture, confirms it and pops itself.
/// </summary>
public class InstructionsPage : TransitionPage
{
}

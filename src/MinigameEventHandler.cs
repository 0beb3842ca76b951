/// <summary>
/// Handler of Minigame's events (PauseStateChanged, MinigameStarted, MinigameEnded).
/// </summary>
public delegate void MinigameEventHandler(Minigame minigame);

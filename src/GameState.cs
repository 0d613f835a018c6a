/// <summary>
/// Gameplay comes first: scripts read CurrentGameState before GameManager.Start sets it.
/// </summary>
public enum GameState
{
    Gameplay,
    Paused,
    Dialogue,
    Menu,
    AnimationsOnly
}

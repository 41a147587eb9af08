/// <summary>
/// States GameManager switches between.
/// </summary>
public enum GameState
{
    Cutscene,
    Scavenging,
    Slideshow,
    Inventory,
    BruisesGame,
    FaithGame,
    Pause,
    Credits,
    Ending
}

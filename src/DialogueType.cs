/// <summary>
/// Picks the box DialogueUI shows each line in.
/// </summary>
public enum DialogueType
{
    Cutscene,
    Scavenging,
    Slideshow
}

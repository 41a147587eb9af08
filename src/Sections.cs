/// <summary>
/// Each name is the name of a section scene, loaded additively by GameManager.ChangeSection.
/// </summary>
public enum Sections
{
    Section0,
    Section1,
    Section2,
    Section3,
    Section32,
    Section4,
    Section5,
    Section6,
    Section62,
    Section63,
    Section7,
    Section70,
    Section8,
    TESTSCAVENGE
}

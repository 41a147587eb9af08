/// <summary>
/// Materials a scavengeable object can be made of.
/// </summary>
public enum ObjectMaterial
{
    RawPunch,
    Wood,
    Rubbish,
    Metal,
    CarVending
}

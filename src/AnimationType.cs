/// <summary>
/// Animation a scavengeable object plays when searched.
/// </summary>
public enum AnimationType
{
    Kick,
    Crouch,
    Punch,
    Search
}

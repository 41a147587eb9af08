/// <summary>
/// An enum that declares no values at all.
/// </summary>
public enum ObjectType
{
}

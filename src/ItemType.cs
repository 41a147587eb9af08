/// <summary>
/// Item kinds, with None last.
/// </summary>
public enum ItemType
{
    Cheese,
    GranolaBar,
    Beans,
    Chocolate,
    Chips,
    Noodles,
    None
}

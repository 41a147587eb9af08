/*
 * An item asset with no fields, creatable from the asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Item", menuName = "Items/Item", order = 3)]
public class ItemSO : ScriptableObject
{
}

using UnityEngine;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour
{
    public bool warningShown;
    public GameObject panelWarning;

    // Counts in the order of UpdateItemIcon: cheese, granola, beans, chocolate, chips, noodles.
    public Text[] itemCounts;

    public void StartInventory()
    {
        GameManager gm = GameManager.Instance;
        int[] counts = { gm.cheese, gm.granolaBars, gm.beans, gm.chocolate, gm.chips, gm.noodles };
        for (int i = 0; i < itemCounts.Length; i++)
        {
            itemCounts[i].text = counts[i].ToString();
        }
    }
}

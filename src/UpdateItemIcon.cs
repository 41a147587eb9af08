/*
 * Floating food icon spawned above a scavenged object. It removes itself 1.5 seconds after Start
 * and shows one or two copies of the item's sprite.
 */
using UnityEngine;

public class UpdateItemIcon : MonoBehaviour
{
    public Sprite[] itemIcons;

    public SpriteRenderer rend;

    public SpriteRenderer secondRenderer;

    // Start is called before the first frame update
    public void Start()
    {
        Destroy(gameObject, 1.5f);
    }

    public void UpdateItemIcons(string s, bool isItTwo)
    {
        // Item strings map to fixed slots 0 to 5 of itemIcons, matching the names
        // ScavengeableObject sets; an unknown string keeps the prefab's sprite.
        switch(s)
        {
            case "cheese":
                rend.sprite = itemIcons[0];
                break;
            case "granola":
                rend.sprite = itemIcons[1];
                break;
            case "beans":
                rend.sprite = itemIcons[2];
                break;
            case "chocolate":
                rend.sprite = itemIcons[3];
                break;
            case "chips":
                rend.sprite = itemIcons[4];
                break;
            case "noodles":
                rend.sprite = itemIcons[5];
                break;
        }

        // For two items the second renderer is switched on with the same sprite; for one item it
        // is switched off.
        if(isItTwo)
        {
            secondRenderer.gameObject.SetActive(true);
            secondRenderer.sprite = rend.sprite;
        }
        else
        {
            secondRenderer.gameObject.SetActive(false);
        }

    }

  
}

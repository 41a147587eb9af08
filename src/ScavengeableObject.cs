/*
 * A search spot in the scavenging scene that holds which stat and food item it stands for, plays a
 * search animation through GameManager and reports the outcome to it. SkillCheck starts a
 * coroutine that marks the object as used and registers it with GameManager. It then waits until
 * GameFinished is called before handing itself to GameManager.MakeSkillCheck. The item count
 * arrives through GetAmount, which spawns a floating item icon above the object. On a count other
 * than one, it also marks the object perfected (once only), saves through the parent
 * ScavengeablesParent and adds a perfect for the matching stat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScavengeableObject : MonoBehaviour
{
    public int promptsObj = 2;

    [Header("Values")]
    public WhatStatDoIAdd stat;
    public ItemType food;
    public int amount;
    public float timeToSearch;

    public AnimationType animType;
    public ObjectMaterial objectMat;
    public ObjectType objectType;

    public float alpha;
    
    public Material hasntInteractedMaterial;
    public Material hasInteractedMaterial;
    
    public string itemString;
    public string statString;
    
    public bool hasBeenInteractedWith;
    public bool hasBeenPerfected;
    
    [Range(0, 5)]
    public int difficulty;

    public bool gameIsFinished;

    public SpriteRenderer sprRenderer;

    public Sprite spriteUninteracted;
    public Sprite spriteInteracted;

    public Sprite minigameImage;

    public GameObject iconPrefab;

    public float buttonHeight = 1.6f;

    private ScavengeablesParent parent;


    public void Awake()
    {
        // Any stat other than Bruises or Faith leaves statString null.
        switch (stat) //code-wise
        {
            case WhatStatDoIAdd.Bruises: statString = "bruises"; break;
            case WhatStatDoIAdd.Faith: statString = "faith"; break;
            default: statString = null; break;
        }

        // An item type without a case here leaves itemString as it was set in the inspector.
        switch (food) //identfier
        {
            case ItemType.Cheese: itemString = "cheese"; break;
            case ItemType.GranolaBar: itemString = "granola"; break;
            case ItemType.Beans: itemString = "beans"; break;
            case ItemType.Chocolate: itemString = "chocolate"; break;
            case ItemType.Chips: itemString = "chips"; break;
            case ItemType.Noodles: itemString = "noodles"; break;
        }
    }
    public void Start()
    {
        parent = GetComponentInParent<ScavengeablesParent>();

        sprRenderer.material = hasntInteractedMaterial;

        // Clears any amount set in the inspector; the real count only comes in through GetAmount.
        amount = 0;
    }

    public void SkillCheck()
    {
        StartCoroutine(MakeSkillCheck());
        
    }

    /// <summary>
    /// Resets the sprite every frame from hasBeenInteractedWith, so setting that flag is enough to
    /// switch the picture.
    /// </summary>
    public void Update() //oh my GAWD why have I filled this in?
    {
        if(hasBeenInteractedWith)
        {
            sprRenderer.sprite = spriteInteracted;
        }
        else
        {
            sprRenderer.sprite = spriteUninteracted;
        }
    }

    public void GameFinished()
    {
        gameIsFinished = true;
    }

    /// <summary>
    /// Returns GameManager's value for this object's stat, or 0 for any other stat.
    /// </summary>
    public float StatPoints()
    {
        switch (stat)
        {
            case WhatStatDoIAdd.Bruises: return GameManager.Instance.bruises;
            case WhatStatDoIAdd.Faith: return GameManager.Instance.faith;
            default: return 0;
            
        }

    }

    public void GetAmount(int a)
    {
        
        amount = a;
        // A count of zero spawns no icon, but the active button is still removed.
        if (amount != 0)
        {
            
            //add item icon
            StartCoroutine(InstantiateIcon(a));

        }
        GameManager.Instance.delControl.DeleteActiveButton();
        
    }

    public IEnumerator InstantiateIcon(int count)
    {

        // Converting to Vector2 drops z. An object at (3, 0) with the default height of 1.6 gets
        // its icon at (3, 1.6).
        Vector2 iconPosition = transform.position;
        iconPosition += new Vector2(0, buttonHeight);
        Debug.Log(iconPosition);
        GameObject itemIcon = Instantiate(iconPrefab, iconPosition, Quaternion.identity);
        itemIcon.GetComponent<UpdateItemIcon>().UpdateItemIcons(itemString, IsItTwoItems(count));
    
        yield return null;
    }

    /// <summary>
    /// A count of one returns false. Any other count returns true, and the first time it also marks
    /// the object perfected before saving, so the saved state includes the flag.
    /// </summary>
    private bool IsItTwoItems(int c)
    {
        if(c == 1)
        {
            return false;
        }
        else
        {

            if(hasBeenPerfected == false)
            {
                hasBeenPerfected = true;
                parent.SaveObjs();
                // Any stat that isn't Bruises, including stats with no statString, counts toward
                // the faith perfect.
                if (stat == WhatStatDoIAdd.Bruises)
                {
                    GameManager.Instance.steamAchievements.AddPerfect("bruises");
                    Debug.Log("Added to bruises");
                }
                else
                {
                    GameManager.Instance.steamAchievements.AddPerfect("faith");
                    Debug.Log("Added to faith");
                }

            }

            return true;
        }
        
    }








    IEnumerator MakeSkillCheck()
    {
        Debug.Log("Gonna play an animation!");

        switch(animType)
        {
            case AnimationType.Kick:
                GameManager.Instance.PlayDelAnimation("SCAVENGE_Kick");
                break;
            case AnimationType.Crouch:
                GameManager.Instance.PlayDelAnimation("SCAVENGE_Down");
                break;
            case AnimationType.Punch:
                GameManager.Instance.PlayDelAnimation("SCAVENGE_Punch");
                break;
            case AnimationType.Search:
                GameManager.Instance.PlayDelAnimation("SCAVENGE_Search");
                break;
        }

        hasBeenInteractedWith = true;
        GameManager.Instance.AddToList(gameObject);
        // Waits here until GameFinished sets the flag; if it is never called, the coroutine never
        // moves on.
        while (gameIsFinished == false)
        {
            yield return null;
        }

        if(amount > 1)
        {
            GameManager.Instance.MakeSkillCheck(this);
            Debug.Log("Add Object");
        }
        else GameManager.Instance.MakeSkillCheck(this);


        // The interacted material replaces the one set in Start only after GameManager has handled
        // the result.
        sprRenderer.material = hasInteractedMaterial;

        yield return null;

    }
}

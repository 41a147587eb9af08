/*
 * Runs a timed mash minigame against a scavengeable object. StartGame reads the object's
 * difficulty to set a point target, crack milestones and reward thresholds, then starts a
 * countdown. Each Interact press calls Shake, and in accessibility mode so does each 0.1 s of a
 * held press; Shake adds points, jiggles the item image, plays the material sound and advances the
 * crack sprite. The countdown calls FinishGame when points reach three past the target or when
 * time runs out, and FinishGame turns points into a 0–2 item amount, messages the object and
 * returns to scavenging.
 */
using System.Collections;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using DG.Tweening;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Interactions;
using UnityEngine.UI;

public class BruisesGame : MonoBehaviour
{
    #region Timings

    public float timeToFinish = 20f;
    #endregion


    #region Game Stats

    public EventInstance bruises_interact;
    public EventInstance bruises_cracking;
    public EventInstance victory_sounds; 
    public Image itemImage;

    public int neededPoints;
    /// <summary>
    /// Multiplied by the object's difficulty in StartGame, so difficulty 2 gives a target of 22
    /// points.
    /// </summary>
    private int basePoints = 11;
    private int amt;
    
    /// <summary>
    /// Thresholds compared against points in FinishGame, set to half and all of neededPoints.
    /// </summary>
    private float markForOneItem;
    private float markForTwoItem;
    
    private float points;
    public float pointsPerMash = 1f;

    /// <summary>
    /// Overwritten in StartGame; its length, set outside this code, fixes the number of crack
    /// milestones, and crackingSprites needs at least as many entries.
    /// </summary>
    public int[] crackValues;

    /// <summary>
    /// Object under play, cleared to null when a game finishes.
    /// </summary>
    ScavengeableObject so;

    public Sprite[] crackingSprites;

    public Image cracks;
    
    public Image titleOfGame;

    public Sprite holdELabel;
    public Sprite mashELabel;

    public PlayerInput playerInput;
    
    public GameObject currentObjectAtPlay;
    #endregion


    public void OnEnable()
    {
        // Started fires on each press, so every press counts one mash in either mode.
        playerInput.actions["Interact"].performed += OnInteractPerformed;
        
        playerInput.actions["Interact"].canceled += OnInteractCanceled;

        playerInput.actions["Interact"].started += OnInteractStarted;
    }

    // Handlers are removed here, so they do not stack on re-enable or fire after destruction.
    public void OnDisable()
    {
        playerInput.actions["Interact"].performed -= OnInteractPerformed;

        playerInput.actions["Interact"].canceled -= OnInteractCanceled;

        playerInput.actions["Interact"].started -= OnInteractStarted;
    }

    private void OnInteractPerformed(InputAction.CallbackContext ctx)
    {
        // Only a completed hold starts the repeating mash, and only in accessibility mode;
        // canceling the hold stops it.
        if (GameManager.Instance.hasAccessibilityBruises && ctx.interaction is HoldInteraction)
        {
            StartEasyBruises();
        }
    }

    private void OnInteractCanceled(InputAction.CallbackContext ctx)
    {
        if (GameManager.Instance.hasAccessibilityBruises && ctx.interaction is HoldInteraction)
        {
            StopEasyBruises();
        }
    }

    private void OnInteractStarted(InputAction.CallbackContext ctx)
    {
        Shake();
    }

    #region Accessibility and new input system

    Coroutine coroutineHold;
    public void StartEasyBruises()
    {
        coroutineHold = StartCoroutine(EasyBruises());
    }

    public IEnumerator EasyBruises()
    {
        // Ends only through StopCoroutine in StopEasyBruises; Shake ignores calls once the state
        // leaves BruisesGame.
        while (true)
        {
            Shake();
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void StopEasyBruises()
    {
        if (coroutineHold != null)
        {
            StopCoroutine(coroutineHold);
        }
        
    }
    #endregion


    public void Start()
    {
        // Create sound event instances
        bruises_interact = RuntimeManager.CreateInstance("event:/Del/Bruises_Interact");
        bruises_cracking = RuntimeManager.CreateInstance("event:/Del/Bruises_Cracking");
        victory_sounds = RuntimeManager.CreateInstance("event:/Del/Faith_Interact");
        
        // Release only frees an instance once it stops, so these handles stay usable for the
        // parameter changes made later.
        victory_sounds.start();
        victory_sounds.release();
        bruises_interact.start();
        bruises_interact.release();
        
        bruises_cracking.start();
        bruises_cracking.release();
        
        //Setting the final win sounds
        victory_sounds.setParameterByName("Faith_Material", 9f);
        
        bruises_cracking.set3DAttributes(RuntimeUtils.To3DAttributes(Camera.main.transform.position));
    }

    public void StartGame(GameObject go)
    {
        #region Accessibility
        
        if (GameManager.Instance.hasAccessibilityBruises)
        {
            titleOfGame.sprite = holdELabel;
        }
        else
        {
            titleOfGame.sprite = mashELabel;
        }
        #endregion
        
        // Refreshed per game so the cracking sound sits at the camera's current position.
        bruises_cracking.set3DAttributes(RuntimeUtils.To3DAttributes(Camera.main.transform.position));
        
        // Assign the current object being scavenged to local variable
        points = 0f;
        currentObjectAtPlay = go;
        so = go.GetComponent<ScavengeableObject>();
        neededPoints = (basePoints * so.difficulty);


        cracks.sprite = crackingSprites[0];
        
        // Assign the image
        itemImage.sprite = so.minigameImage;

        itemImage.SetNativeSize();

        // Worked example: difficulty 2 gives 22 needed points, markForOneItem 11 and
        // markForTwoItem 22; with pointsPerMash 1 the timer ends the game early at 25.
        markForOneItem = neededPoints / 2;
        markForTwoItem = neededPoints;

        StartCoroutine(routineTimer());

        // Calculates where each milestone should be
        int addAmountForMilestone = 1;
        for (int i = 0; i < crackValues.Length; i++)
        {
            // Integer division spaces milestones evenly: with 22 needed points the step is 2, so
            // milestones are 2, 4, 6 and so on, one per array entry.
            crackValues[i] = (neededPoints / 8) * addAmountForMilestone;
            Debug.Log(crackValues[i]);
            addAmountForMilestone += 1;
        }
    }
    
    public void FinishGame()
    {
        StopEasyBruises();
        
        // Above half the target earns one item, above the full target two, otherwise none; with a
        // target of 22, 15 points gives 1, 23 gives 2 and 11 gives 0.
        if (points > markForOneItem)
        {
            amt = 1;
            //Victory sounds
            victory_sounds.setParameterByName("Faith_Sound", 4f);
        }
        if (points > markForTwoItem)
        {
            amt = 2;
            //Victory sounds
            victory_sounds.setParameterByName("Faith_Sound", 4f);
        }

        else if (points <= markForOneItem)
        {
            amt = 0;
            //Fail sounds
            victory_sounds.setParameterByName("Faith_Sound", 3f);
        }
        
        if (currentObjectAtPlay != null)
        {
            so.gameIsFinished = true;
            // SendMessage calls the named methods on the object's components; the references are
            // then cleared so the next StartGame supplies a fresh object.
            currentObjectAtPlay.SendMessage("GetAmount", amt);
            currentObjectAtPlay.SendMessage("GameFinished");
            currentObjectAtPlay = null;
            so = null;
        }

        GameManager.Instance.ChangeGameState(GameState.Scavenging);

    }

    public void Shake()
    {
        // Presses outside the minigame state are ignored, which also keeps the hold coroutine from
        // scoring after the game ends.
        if (GameManager.Instance.currentState == GameState.BruisesGame)
        {
            bruises_interact.setParameterByName("Bruises_Material", BruisesMaterial());
            
            points += pointsPerMash;
            Debug.Log(points);
            // Rotation is reset before each random tilt so tilts don't pile up; integer
            // Random.Range excludes 5, giving -5 to 4 degrees applied instantly.
            itemImage.transform.localEulerAngles = Vector3.zero;
            itemImage.transform.DORotate(new Vector3(0, 0, Random.Range(-5, 5)), 0f, RotateMode.LocalAxisAdd);
            itemImage.transform.DOShakePosition(0.07f, 53f, 25, 90, true, false);


            Cracks();
            
        }
    }

    /// <summary>
    /// Maps the object's material to the Bruises_Material parameter value; unlisted materials give
    /// 0.
    /// </summary>
    private int BruisesMaterial()
    {
        switch (so.objectMat)
        {
            case ObjectMaterial.RawPunch:
                return 1;
            case ObjectMaterial.Wood:
                return 2;
            case ObjectMaterial.Rubbish:
                return 3;
            case ObjectMaterial.Metal:
                return 4;
            case ObjectMaterial.CarVending:
                return 5;
            default:
                return 0;
        }
    }
    
    public void Cracks()
    {
        // Runs through cracks list every time
        for (int i = 0; i < crackValues.Length; i++)
        {
            // If the points are matching up, do the milestone thing
            if (crackValues[i] == points)
            {
                // Reached only when points lands exactly on a milestone, as it does with
                // whole-number steps; milestone i sets Crack_State to i and shows
                // crackingSprites[i].
                bruises_cracking.setParameterByName("Crack_State", i);
                Debug.Log("REACHED MILESTONE " + i);
                cracks.sprite = crackingSprites[i];
            }
        }
    }
    
    public void Update()
    {
        // Zeroed every frame, so a value set by Shake or FinishGame lasts only until the next
        // Update.
        bruises_interact.setParameterByName("Bruises_Material", 0f);
        victory_sounds.setParameterByName("Faith_Sound", 0f);
    }

    IEnumerator routineTimer()
    {
        float t = timeToFinish;
        while (t > 0f)
        {
            // Ends early once points hit exactly three past the target; otherwise the loop runs
            // for timeToFinish seconds of scaled time.
            if (points == neededPoints+3)
            {
                FinishGame();
                yield break;
            }
            t -= Time.deltaTime;
            yield return null;
        }
        FinishGame();
        yield return null;
    }
}

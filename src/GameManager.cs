using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Playables;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Animations;
using Yarn.Unity;
using Yarn;
using Febucci.UI;
using Febucci.UI.Core;
using Cinemachine;
using IEnumerator = System.Collections.IEnumerator;
using Debug = UnityEngine.Debug;

/// <summary>
/// Central singleton for Del and Barrett's stats, inventory counts, game state, UI switching, Yarn
/// commands and save/load; other scripts reach it through Instance.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Start sets this true and MainMenuRoutine sets it false; while false, TogglePause does
    /// nothing.
    /// </summary>
    public bool canPause = true;

    /// <summary>
    /// Set in Awake, so the GameManager that woke last is the one held here.
    /// </summary>
    public static GameManager Instance;

    #region Events
    [Header("Events")]
    public UnityEvent<GameObject> OnInitiateSkillCheck;
    /// <summary>
    /// StateCommand raises this event instead of calling ChangeGameState, so a Yarn state change
    /// only takes effect through the listeners wired to it.
    /// </summary>
    public UnityEvent<GameState> OnGameStateChange;
    public UnityEvent<string> OnSectionChange;
    #endregion
    #region Variables

    #region Scene Managing
    [Header("Scene Managing")]
    public Sections currentSection;
    #endregion

    #region Stats of characters
    [Header("Del Stats")]
    public int bruises;
    public int faith;
    /// <summary>
    /// Range only limits the inspector slider; values set from code, such as ResetHunger or a
    /// loaded save, are not clamped.
    /// </summary>
    [Range(0, 10)]
    public int hunger;

    public bool isScrambling;

    [Header("Barrett Stats")]
    [Range(0, 10)]
    public int hungerBarrett;
    [Range(0, 4)]
    public int morale;
    #endregion
    #region Items in Del's inventory
    [Header("Items In Inventory")]
    //these are the items in del's inventory
    public int granolaBars;
    public int chips;
    public int chocolate;
    public int noodles;
    public int beans; // In scene 3
    public int cheese; // In scene 2
    #endregion
    #region Misc. Variables      
    [Header("Variables For Game")]
    public bool canDelRun;
    //cutscenes
    public bool hasInteracted;
    public bool hasRan;
    //items in the level
    public int objectsToScavenge;
    //pause function
    public bool isPaused;
    //bruises game visual toggle
    public bool hasAccessibilityBruises;
    #endregion
    #region Set Dependencies
    //script to control all del movement and animation
    [Header("Dependencies")]
    public DelController delControl;
    //checks da input to make sure the game is connected to inputActions
    public PlayerInput playerInput;
    public BarrettFollower barretFollow;
    /// <summary>
    /// ChangeGameState toggles simulated on these; Slideshow is the only state that turns physics
    /// off.
    /// </summary>
    public Rigidbody2D[] characterRBs;
    //For Scene management
    public Camera mainCamera;
    public CinemachineVirtualCamera playerCamera;
    #endregion
    #region UI Variables
    //Used to see if Del can interact with an object or talk to Barrett
    public bool canInteract;
    //see what state the game is at, could be for cutscenes, scavenging for day, etc.
    public GameState currentState;
    /// <summary>
    /// Holds whatever currentState was before each ChangeGameState call, even when the new state is
    /// the same one.
    /// </summary>
    public GameState previousState;
    //code that handles most of the UI stuff
    public DialogueUI dialogueUI;
    //code that handles yarnspinner
    public DialogueRunner dialogueRunner;
    //List for items in the scene that have had their skill checks failed or succeeded
    public List<GameObject> interactedObjects;
    #endregion
    #region Cutscene Variables
    [Header("Cutscene Elements")]
    public CanvasGroup cutsceneCanvasGroup;
    public CutsceneDirector director;
    public TextAnimatorPlayer cutscenePlayer;
    public GameObject dummyDel;
    public GameObject dummyBarrett;
    public RuntimeAnimatorController anim_toAssignBar;
    public RuntimeAnimatorController anim_toAssignDel;
    #endregion
    #region Slideshow Variables
    [Header("Slideshow Elements")]
    public CanvasGroup slideshowCanvasGroup;
    public SlideshowDirector slideshowDirector;
    public TextAnimatorPlayer slideshowPlayer;
    public GameObject skipContainer;
    #endregion
    #region Inventory Variables
    [Header("Inventory Elements")]
    public CanvasGroup inventoryCanvasGroup;
    public GameObject inventoryContainer;
    public InventoryManager inventoryManager;
    public ItemSO[] itemObjects;
    #endregion
    #region Pause Menu Variables
    [Header("Pause Menu Elements")]
    public CanvasGroup pauseMenuGroup;
    public Button pauseButton;
    public Button pauseControllerRemapping;
    public GameObject accessibleFill;
    #endregion
    #region Bruises Game Variables
    [Header("Bruises Game Elements")]
    public CanvasGroup bruisesGameGroup;
    public BruisesGame bruisesGameController;
    #endregion
    #region Faith Game variables
    [Header("Faith Game elements")]
    public CanvasGroup faithGameGroup;
    public FaithGame faithGameController;
    #endregion
    public FMOD_DJ dj;
    /// <summary>
    /// Each state shows the groups carrying its tag (CutsceneCont, SlideshowCont, InventoryCont,
    /// BruisesCont, FaithCont) and hides the rest, so a group with none of these tags is hidden in
    /// every state.
    /// </summary>
    public CanvasGroup[] canvasGroups;
    #region Steam Variables
    [Header("Steam Integration")]
    public SteamAchievementsHandler steamAchievements;
    #endregion
    #endregion
    /// <summary>
    /// Written and read with JsonUtility, which uses public fields by name; a field missing from an
    /// older file keeps its default (0, false or null) on load.
    /// </summary>
    public class SaveObject
    {
        //del' stats
        public int saveBruises;
        public int saveFaith;
        public int saveDelhunger;
        //barretts stats
        public int saveBarretthunger;
        public int saveBarrettmorale;
        //items
        public int saveChips;
        public int saveGranolabars;
        public int saveChocolate;
        public int saveNoodles;
        public int saveBeans; // In scene 3
        public int saveCheese; // In scene 2
        //nodes
        public string startNode;
        //accessibility options
        public bool accessibleOption;

        /// <summary>
        /// Stored as Vector2, so z is lost; assigning it back to a transform on load sets z to 0.
        /// </summary>
        public Vector2 saveDelPosition;
        public Vector2 saveBarrettPosition;
    }
    /// <summary>
    /// Order here: claim the singleton, listen for scene loads, apply the inspector's starting
    /// state, register Yarn commands, then init SaveManager so Start can read saves.
    /// </summary>
    private void Awake()
    {
        // Only stops coroutines started on this component.
        StopAllCoroutines();

        if (Instance != null)
        {
            Destroy(Instance);
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Instance = this;
        }
        //to make sure that we can get to a scene from anywhere in the game without accessing the scene manager
        //Good old singleton pattern. I have a love hate relationship with it sometimes but I'll just say thanks
        
        SceneManager.sceneLoaded += OnSceneLoaded;
        // Camera.main is the first enabled camera tagged MainCamera, or null if there is none.
        mainCamera = Camera.main;
        
        // Runs the inspector's starting state through the switch so canvas groups and rigidbodies
        // match it before the first frame; previousState ends up equal to it.
        ChangeGameState(currentState);

        #region Yarn Bindings Here
        //Custom Commands for the game
        //savegame
        dialogueRunner.AddCommandHandler("savegame", Save);
        // Yarn scripts call these as <<savegame>> and <<resethunger>>; both handlers take the
        // argument array and ignore it.
        dialogueRunner.AddCommandHandler("resethunger", ResetHunger);
        #endregion

        SaveManager.Init();
        
    }
    public void Start()
    {
        //to make sure that we can pause the game once the player has had control
        canPause = true;
        // The fader follows scaled time here, so it freezes when Time.timeScale is 0;
        // MainMenuRoutine switches it to unscaled time so it can fade while paused.
        director.blackFader.director.timeUpdateMode = DirectorUpdateMode.GameTime;

        // Binding overrides are kept as JSON under "rebinds" (RebindSaveLoad's key) and applied to
        // the actions before play, so remapped controls carry over between sessions.
        if (PlayerPrefs.HasKey("rebinds"))
        {
            Debug.Log("Rebinding!");
            string rebinds = PlayerPrefs.GetString("rebinds");
            playerInput.actions.LoadBindingOverridesFromJson(rebinds);
            Debug.Log("THESE ARE THE REBINDS: " + rebinds);
        }

        // GetInt returns 0 for a missing key, so with no "wantsLoad" flag a new game starts.
        if (PlayerPrefs.GetInt("wantsLoad") == 1)
        {
            Debug.Log("Start Load");
            //i had to create a save obj because i didn't know how else to load all the variables
            SaveObject saveObject = JsonUtility.FromJson<SaveObject>(SaveManager.Load(PlayerPrefs.GetString("savePath")));
            Debug.Log(PlayerPrefs.GetString("savePath"));

            #region Load Former Instance of Del's Stats
            bruises = saveObject.saveBruises;
            faith = saveObject.saveFaith;
            morale = saveObject.saveBarrettmorale;
            hunger = saveObject.saveDelhunger;
            hungerBarrett = saveObject.saveBarretthunger;
            chips = saveObject.saveChips;
            noodles = saveObject.saveNoodles;
            chocolate = saveObject.saveChocolate;
            beans = saveObject.saveBeans;
            granolaBars = saveObject.saveGranolabars;
            cheese = saveObject.saveCheese;
            // This value from the save file is always overwritten below by the "accessible"
            // PlayerPrefs value, so the player's current setting wins.
            hasAccessibilityBruises = saveObject.accessibleOption;
            delControl.transform.position = saveObject.saveDelPosition;
            barretFollow.transform.position = saveObject.saveBarrettPosition;
            #endregion        
            // Dialogue resumes from the saved node before the rest of this block runs.
            dialogueRunner.StartDialogue(saveObject.startNode);

            if (PlayerPrefs.GetInt("accessible") == 1)
            {
                hasAccessibilityBruises = true;
                accessibleFill.SetActive(true);
            }
            else
            {
                hasAccessibilityBruises = false;
                accessibleFill.SetActive(false);
            }

            // Clears the flag so the next time this scene starts it begins a new game unless the
            // flag is set again.
            PlayerPrefs.SetInt("wantsLoad", 0);
            // Returning here skips the SECTION_1 start below, because dialogue has already started
            // from the saved node.
            return;
        }
        else
        {
            //we wanna reset all the variables if a new game is made
            bruises = 0;
            faith = 0;
            morale = 0;
            hunger = 0;
            hungerBarrett = 0;
            chips = 0;
            noodles = 0;
            chocolate = 0;
            beans = 0;
            granolaBars = 0;
            cheese = 0;
        }

        // When the DialogueRunner does not start on its own, a new game always begins at node
        // SECTION_1.
        if (!dialogueRunner.startAutomatically)
        {
            dialogueRunner.StartDialogue("SECTION_1");
        };
   }

    //this is only used for the button in the Pause Menu as it button's OnClick doesn't support Invoke stuff :(
    public void MainMenu()
    {
        // IMMEDIATE cuts the music loops with no fade-out before the screen fade starts.
        dj.musicLoops.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        StartCoroutine(MainMenuRoutine());
    }

    /// <summary>
    /// Yarn command handler; the arguments are not used, and both characters' hunger goes to 0.
    /// </summary>
    public void ResetHunger(string[] s)
    {
        hunger = 0;
        hungerBarrett = 0;
    }

    //Used to fade out and then return to the main menu from the pause menu
    public IEnumerator MainMenuRoutine()
    {
        //we need to change this to unscaled time for fading so our time scale changing is not affected
        director.blackFader.director.timeUpdateMode = DirectorUpdateMode.UnscaledGameTime;
        // The update mode is switched first, because the pause menu leaves Time.timeScale at 0 and
        // a game-time fade would not advance.
        director.FadeOut();
        //so that people can't pause and exit
        canPause = false;
        //wait until faded out for the target
        yield return new WaitForSecondsRealtime(5);
        //set timescale and Fmod back to normal
        Time.timeScale = 1;
        // Time.timeScale and the FMOD pause are global and would otherwise stay in effect in the
        // main menu after the scene change.
        FMODUnity.RuntimeManager.PauseAllEvents(false);
        //finally exit
        SceneManager.LoadSceneAsync("Main Menu", LoadSceneMode.Single);
        yield return null;
    }

    /// <summary>
    /// Records previousState, then sets dialogue type, visible canvas groups and character physics
    /// for the new state. Pause, Credits, Ending and any other value only update the two state
    /// fields.
    /// </summary>
    public void ChangeGameState(GameState gs)
    {
        //switch for changing the parameters of the UI + enabling/disabling input for certain scenarios
        previousState = currentState;
        currentState = gs;
        switch (gs)
        {
            #region Cutscene States
            // Case order does not matter in C#; any state without its own case just breaks.
            default:
                break;
            case GameState.Cutscene:
                #region Scene Variables
                skipContainer.SetActive(false);
                dialogueUI.currentDialogueType = DialogueType.Cutscene;
                //we're going to do a foreach loop to check each canvasgroup in the array and find the one with the tag cutscenecont
                foreach (CanvasGroup cg in canvasGroups)
                {
                    if (cg.CompareTag("CutsceneCont"))
                    {
                        cg.alpha = 1;
                        cg.blocksRaycasts = true;
                        cg.interactable = true;
                    } else
                    {
                        cg.alpha = 0;
                        cg.blocksRaycasts = false;
                        cg.interactable = false;
                    }
                }
                //though not neccessary when Del is forced to go in a direction and with input at the same time i did this because we want Del to 
                //stop running when we hit a state we can't move Del in
                delControl.StopSpeed();
                //we want the RB2Ds for the character to work here
                foreach (Rigidbody2D rb in characterRBs)
                {
                    rb.simulated = true;
                }
                #endregion
                break;
            #endregion
            #region Scavenging (where you can play) state
            case GameState.Scavenging:
                // Scavenging hides every canvas group with no tag exception, leaving only the
                // world and overworld input.
                dialogueUI.currentDialogueType = DialogueType.Scavenging;
                //We wanna set all of this game object UI to be invisible because its scavenging time
                foreach (CanvasGroup cg in canvasGroups)
                {
                    //alpha is used to make the UI appear or not appear
                    cg.alpha = 0;
                    cg.blocksRaycasts = false;
                    cg.interactable = false;
                }
                #region Motion
                //we want the RB2Ds for the character to work here
                foreach (Rigidbody2D rb in characterRBs)
                {
                    rb.simulated = true;
                }
                #endregion
                break;
            #endregion
            #region Slideshow State
            case GameState.Slideshow:
                dialogueUI.currentDialogueType = DialogueType.Slideshow;
                
                foreach (CanvasGroup cg in canvasGroups)
                {
                    //if the current canvasgroup being checked contains the tag slideshowcont enable it
                    if (cg.CompareTag("SlideshowCont"))
                    {
                        cg.alpha = 1;
                        cg.blocksRaycasts = true;
                        cg.interactable = true;
                    }
                    else
                    {
                        //else disable it
                        cg.alpha = 0;
                        cg.blocksRaycasts = false;
                        cg.interactable = false;
                    }
                }
                //we want the RB2Ds for the character to stop working here
                foreach (Rigidbody2D rb in characterRBs)
                {
                    // Cutscene, Scavenging and the two skill games switch simulation back on;
                    // Inventory leaves it as it was.
                    rb.simulated = false;
                }
                break;
            #endregion
            #region Inventory
            case GameState.Inventory:
                //to make sure people don't know that they can swap out pocketable items after a certain point
                inventoryManager.warningShown = false;
                //this makes it show once they swap out items then hide when they don't, swap out items, and continue on without swapping items
                inventoryManager.panelWarning.SetActive(false);
                // The inventory screen reuses the Cutscene dialogue type.
                dialogueUI.currentDialogueType = DialogueType.Cutscene;

                #region Swap Items Around In Inventory
                //so idk it actually is gonna be neccessary for later cutscene scenarios so i don't have to do as much work
                //since i know t a little bit better now i coudl have just done this at the start
                inventoryManager.StartInventory();
                #endregion

                foreach (CanvasGroup cg in canvasGroups)
                {
                    if (cg.CompareTag("InventoryCont"))
                    {
                        cg.alpha = 1;
                        cg.blocksRaycasts = true;
                        cg.interactable = true;
                    }
                    else
                    {
                        cg.alpha = 0;
                        cg.blocksRaycasts = false;
                        cg.interactable = false;
                    }
                } 
                break;
            #endregion          
            #region Bruises Game
            // Starts the bruises skill check on the object Del is near, shows BruisesCont, stops
            // Del and keeps physics running.
            case GameState.BruisesGame:
                bruisesGameController.StartGame(delControl.objectInProximity);
                foreach (CanvasGroup cg in canvasGroups)
                {
                    //we want to load up the game and its bruisesContainer while setting all others to false (atleast they should be false by default)
                    #region Scene Elements Toggle
                    if (cg.CompareTag("BruisesCont"))
                    {
                        cg.alpha = 1;
                        cg.blocksRaycasts = true;
                        cg.interactable = true;
                    }
                    else
                    {
                        cg.alpha = 0;
                        cg.blocksRaycasts = false;
                        cg.interactable = false;
                    }
                    delControl.StopSpeed();
                    #endregion
                }
                #region Motion
                //we want the RB2Ds for the character to work here
                foreach (Rigidbody2D rb in characterRBs)
                {
                    rb.simulated = true;
                }
                #endregion
                break;
            #endregion
            #region Faith Game
            // Same pattern as the bruises game, using the faith game and the FaithCont group.
            case GameState.FaithGame:
                faithGameController.StartFaithGame(delControl.objectInProximity);
                foreach (CanvasGroup cg in canvasGroups)
                {
                    //we want to load up the game and its bruisesContainer while setting all others to false (atleast they should be false by default)
                    #region Scene Elements Toggle
                    if (cg.CompareTag("FaithCont"))
                    {
                        cg.alpha = 1;
                        cg.blocksRaycasts = true;
                        cg.interactable = true;
                    }
                    else
                    {
                        cg.alpha = 0;
                        cg.blocksRaycasts = false;
                        cg.interactable = false;
                    }
                    delControl.StopSpeed();
                    #endregion
                }
                #region Motion
                //we want the RB2Ds for the character to work here
                foreach (Rigidbody2D rb in characterRBs)
                {
                    rb.simulated = true;
                }
                #endregion
                break;
            #endregion
            #region Other States
            // Pausing goes through TogglePause, which never calls this method, so this case
            // changes nothing else.
            case GameState.Pause:
                break;
            #endregion
            case GameState.Credits: break;
            case GameState.Ending: break;
        }
    }
    #region GameState Commands
    #region YarnCommands

    /// <summary>
    /// Puts Del at x -2.585 and Barrett at x -3.48, so Barrett ends 0.895 units to the left of Del.
    /// Del's y is 0.9 in Section3 and 1 elsewhere; Barrett's y is always 1; both keep their z.
    /// </summary>
    [YarnCommand("resety")]
    public void ResetPositions()
    {
        //to make sure that both the positions of Del and Barrett are his
        //we get the position of Del
        Vector3 delPos = delControl.transform.position;
        //specify the x position where we're going to lock off Del and teleport him there after wondering off
        delPos.x = -2.585f;
        if (currentSection == Sections.Section3)
        {
            delPos.y = 0.9f;
        } else
        {
            delPos.y = 1f;
        }
        delControl.transform.position = delPos;
        //doing the...
        Vector3 barPos = barretFollow.transform.position;
        //y pos here is same
        barPos.y = 1f;
        //we want Barrett to be slightly behind Del when we reset positions, for reasons like, flow and making sure he doesne't run all the way behind del
        barPos.x = -3.48f;
        barretFollow.transform.position = barPos;
    }

    //Used for the cutscene states to show or hide the fake inventory cutscene for section 7 and maybe 8
    [YarnCommand("fakeinventory")]
    public void ToggleInventoryScreenS7(string b)
    {
        if (b == "true")
        {
            inventoryCanvasGroup.alpha = 1;
            inventoryCanvasGroup.interactable = false;
            inventoryCanvasGroup.blocksRaycasts = false;
        }
        else if (b == "false")
        {
            inventoryCanvasGroup.alpha = 0;
            inventoryCanvasGroup.interactable = false;
            inventoryCanvasGroup.blocksRaycasts = false;
        }
    }

    /// <summary>
    /// Has no effect outside the Cutscene state. Text display is stopped and the typewriter skipped
    /// so no leftover text keeps typing into the hidden box.
    /// </summary>
    [YarnCommand("hideboxes")]
    public void HideBoxes()
    {
        if (currentState == GameState.Cutscene)
        {
            cutsceneCanvasGroup.alpha = 0;
            cutsceneCanvasGroup.interactable = false;
            cutscenePlayer.StopShowingText();
            cutscenePlayer.SkipTypewriter();
        }       
    }
    [YarnCommand("unhideboxes")]
    public void UnhideBoxes()
    {
        // Restores only alpha and interactable, the same two properties HideBoxes changes.
        if (currentState == GameState.Cutscene)
        {
            cutsceneCanvasGroup.alpha = 1;
            cutsceneCanvasGroup.interactable = true;
        }
    }
    //loads the section listed in the sections enum
    [YarnCommand("loadsection")]
    public void ChangeSection(string s)
    {
        switch (s)
        {
            case "0":
                // Asking for the section that is already current does nothing.
                if (currentSection != Sections.Section0)
                {
                    //unload current scene if not null(doesnot work for now)
                    try
                    {
                        // The "g" format gives the member name, the same string Enum.GetName gives
                        // below. If that scene is not loaded the call can throw; the catch logs
                        // it, the asset cleanup is skipped, and the new section still loads.
                        SceneManager.UnloadSceneAsync(currentSection.ToString("g"));
                        Resources.UnloadUnusedAssets();

                    } catch
                    {
                        Debug.Log("No scenes to unload.");
                    }
                    //load and add section with additive overworld parameter
                    SceneManager.LoadScene(Enum.GetName(typeof(Sections), Sections.Section0), LoadSceneMode.Additive);
                    currentSection = Sections.Section0;
                }
                break;
            case "1":
                if (currentSection != Sections.Section1)
                {
                    //unload current scene if not null(doesnot work for now)
                    try
                    {
                        SceneManager.UnloadSceneAsync(currentSection.ToString("g"));
                        Resources.UnloadUnusedAssets();

                    }
                    catch
                    {
                        Debug.Log("No scenes to unload.");
                    }
                    //load and add section with additive overworld parameter
                    SceneManager.LoadScene(Enum.GetName(typeof(Sections), Sections.Section1), LoadSceneMode.Additive);
                    currentSection = Sections.Section1;
                }
                break;
            case "2":
                if (currentSection != Sections.Section2)
                {
                    //unload current scene if not null(doesnot work for now)
                    try
                    {
                        SceneManager.UnloadSceneAsync(currentSection.ToString("g"));
                        Resources.UnloadUnusedAssets();

                    }
                    catch
                    {
                        Debug.Log("No scenes to unload.");
                    }
                    //load and add section with additive overworld parameter
                    SceneManager.LoadScene(Enum.GetName(typeof(Sections), Sections.Section2), LoadSceneMode.Additive);
                    currentSection = Sections.Section2;
                }
                break;
            case "3":
                if (currentSection != Sections.Section3)
                {
                    //unload current scene if not null(doesnot work for now)
                    try
                    {
                        SceneManager.UnloadSceneAsync(currentSection.ToString("g"));
                        Resources.UnloadUnusedAssets();

                    }
                    catch
                    {
                        Debug.Log("No scenes to unload.");
                    }
                    //load and add section with additive overworld parameter
                    SceneManager.LoadScene(Enum.GetName(typeof(Sections), Sections.Section3), LoadSceneMode.Additive);
                    currentSection = Sections.Section3;
                }
                break;
            case "32":
                if (currentSection != Sections.Section32)
                {
                    //unload current scene if not null(doesnot work for now)
                    try
                    {
                        SceneManager.UnloadSceneAsync(currentSection.ToString("g"));
                        Resources.UnloadUnusedAssets();

                    }
                    catch
                    {
                        Debug.Log("No scenes to unload.");
                    }
                    //load and add section with additive overworld parameter
                    SceneManager.LoadScene(Enum.GetName(typeof(Sections), Sections.Section32), LoadSceneMode.Additive);
                    currentSection = Sections.Section32;
                }
                break;
            case "4":
                if (currentSection != Sections.Section4)
                {
                    //unload current scene if not null(doesnot work for now)
                    try
                    {
                        SceneManager.UnloadSceneAsync(currentSection.ToString("g"));
                        Resources.UnloadUnusedAssets();

                    }
                    catch
                    {
                        Debug.Log("No scenes to unload.");
                    }
                    //load and add section with additive overworld parameter
                    SceneManager.LoadScene(Enum.GetName(typeof(Sections), Sections.Section4), LoadSceneMode.Additive);
                    currentSection = Sections.Section4;
                }
                break;
            case "5":
                if (currentSection != Sections.Section5)
                {
                    //unload current scene if not null(doesnot work for now)
                    try
                    {
                        SceneManager.UnloadSceneAsync(currentSection.ToString("g"));
                        Resources.UnloadUnusedAssets();
                    }
                    catch
                    {
                        Debug.Log("No scenes to unload.");
                    }
                    //load and add section with additive overworld parameter
                    SceneManager.LoadScene(Enum.GetName(typeof(Sections), Sections.Section5), LoadSceneMode.Additive);
                    currentSection = Sections.Section5;
                }
                break;
            case "6":               
                if (currentSection != Sections.Section6)
                {
                    //unload current scene if not null(doesnot work for now)
                    try
                    {
                        SceneManager.UnloadSceneAsync(currentSection.ToString("g"));
                        Resources.UnloadUnusedAssets();

                    }
                    catch
                    {
                        Debug.Log("No scenes to unload.");
                    }
                    //load and add section with additive overworld parameter
                    SceneManager.LoadScene(Enum.GetName(typeof(Sections), Sections.Section6), LoadSceneMode.Additive);
                    currentSection = Sections.Section6;
                }
                break;
            case "62":
                if (currentSection != Sections.Section62)
                {
                    //unload current scene if not null(doesnot work for now)
                    try
                    {
                        SceneManager.UnloadSceneAsync(currentSection.ToString("g"));
                        Resources.UnloadUnusedAssets();

                    }
                    catch
                    {
                        Debug.Log("No scenes to unload.");
                    }
                    //load and add section with additive overworld parameter
                    SceneManager.LoadScene(Enum.GetName(typeof(Sections), Sections.Section62), LoadSceneMode.Additive);
                    currentSection = Sections.Section62;
                }
                break;
            case "63":
                if (currentSection != Sections.Section63)
                {
                    //unload current scene if not null(doesnot work for now)
                    try
                    {
                        SceneManager.UnloadSceneAsync(currentSection.ToString("g"));
                        Resources.UnloadUnusedAssets();

                    }
                    catch
                    {
                        Debug.Log("No scenes to unload.");
                    }
                    //load and add section with additive overworld parameter
                    SceneManager.LoadScene(Enum.GetName(typeof(Sections), Sections.Section63), LoadSceneMode.Additive);
                    currentSection = Sections.Section63;
                }
                break;
            case "7":
                if (currentSection != Sections.Section7)
                {
                    //unload current scene if not null(doesnot work for now)
                    try
                    {
                        SceneManager.UnloadSceneAsync(currentSection.ToString("g"));
                        Resources.UnloadUnusedAssets();

                    }
                    catch
                    {
                        Debug.Log("No scenes to unload.");
                    }
                    //load and add section with additive overworld parameter
                    SceneManager.LoadScene(Enum.GetName(typeof(Sections), Sections.Section7), LoadSceneMode.Additive);
                    currentSection = Sections.Section7;
                }
                break;
            case "8":

                if (currentSection != Sections.Section8)
                {
                    //unload current scene if not null(doesnot work for now)
                    try
                    {
                        SceneManager.UnloadSceneAsync(currentSection.ToString("g"));
                        Resources.UnloadUnusedAssets();

                    }
                    catch
                    {
                        Debug.Log("No scenes to unload.");
                    }
                    //load and add section with additive overworld parameter
                    SceneManager.LoadScene(Enum.GetName(typeof(Sections), Sections.Section8), LoadSceneMode.Additive);
                    currentSection = Sections.Section8;
                }
                break;

            // Unlike the other cases, this one has no current-section check.
            case "999":
                //unload current scene if not null(doesnot work for now)
                try
                {
                    SceneManager.UnloadSceneAsync(currentSection.ToString("g"));
                    Resources.UnloadUnusedAssets();

                }
                catch
                {
                    Debug.Log("No scenes to unload.");
                }
                //load and add section with additive overworld parameter
                SceneManager.LoadScene(Enum.GetName(typeof(Sections), Sections.TESTSCAVENGE), LoadSceneMode.Additive);
                currentSection = Sections.TESTSCAVENGE;
                break;

            case "70":
                if (currentSection != Sections.Section70)
                {
                    //unload current scene if not null(doesnot work for now)
                    try
                    {
                        SceneManager.UnloadSceneAsync(currentSection.ToString("g"));
                        Resources.UnloadUnusedAssets();

                    }
                    catch
                    {
                        Debug.Log("No scenes to unload.");
                    }
                    //load and add section with additive overworld parameter
                    SceneManager.LoadScene(Enum.GetName(typeof(Sections), Sections.Section70), LoadSceneMode.Additive);
                    currentSection = Sections.Section70;
                }
                break;
        }
    }
    /// <summary>
    /// Runs for every scene load, additive sections included; rebuilds the director's camera list
    /// and recounts scavengeable objects.
    /// </summary>
    public void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        //Recreates the playableDirector's canvas groups wherever we travel to another scene
        director.cameras.Clear();
        director.AddAllCameras();
        GetScavengeableObjects();
    }
    public void GetScavengeableObjects()
    {
        //Used to get the scavengeable objects in each scene when its loaded
        GameObject[] scavObjs = GameObject.FindGameObjectsWithTag("Scavengeable");
        // FindGameObjectsWithTag returns only active objects, from every loaded scene; the count
        // is replaced on each load, so leftovers from an earlier section do not carry over.
        objectsToScavenge = scavObjs.Length;
    }
    #region GameState
    [YarnCommand("changestate")]
    public void StateCommand(string state)
    {
        // Matching is exact and case-sensitive; unknown strings are ignored.
        switch (state)
        {
            case "SCAVENGE":
                OnGameStateChange.Invoke(GameState.Scavenging);
                break;
            case "CUTSCENE":
                OnGameStateChange.Invoke(GameState.Cutscene);
                break;
            case "SLIDESHOW":
                OnGameStateChange.Invoke(GameState.Slideshow);
                break;
            case "INVENTORY":
                OnGameStateChange.Invoke(GameState.Inventory);
                break;
            default:
                //do nothing lol
                break;
        }
    }
    #endregion
    #endregion
    #endregion
    #region Misc Methods
    //this is to add interacted items to the scavengable list
    public void AddToList(GameObject go)
    {
        // A List, so the same object can be added more than once.
        interactedObjects.Add(go);
    }
    /// <summary>
    /// Called after a skill check: returns to Scavenging, counts one object done and adds
    /// obj.amount to the matching item. An itemString that matches no item adds nothing but still
    /// counts as an object done.
    /// </summary>
    public void MakeSkillCheck(ScavengeableObject obj)
    {
        //start scavenging
        ChangeGameState(GameState.Scavenging);
        //we get one less item to scavenge
        objectsToScavenge--;
        delControl.anim.SetTrigger("stopScrambling");
        if (obj.itemString == "cheese")
            cheese += obj.amount;
        else if (obj.itemString == "granola")
            granolaBars += obj.amount;
        else if (obj.itemString == "beans")
            beans += obj.amount;
        else if (obj.itemString == "chocolate")
            chocolate += obj.amount;
        else if (obj.itemString == "chips")
            chips += obj.amount;
        else if (obj.itemString == "noodles")
            noodles += obj.amount;

        //do inventory check
        if (objectsToScavenge == 0)
        {
            TransitionInventory(currentSection == Sections.Section7);
        }
    }
    //code for transition and activating inventory
    public void TransitionInventory(bool isS7)
    {
        // Only starts a quip; Section7 gets the "inventory_fakeout" one, every other section
        // "inventory_transition".
        if (isS7)
        {
            QuipManager.Instance.StartOverworldQuip("inventory_fakeout");
        }
        else
        {
            QuipManager.Instance.StartOverworldQuip("inventory_transition");
        }
    }
    /// <summary>
    /// Does nothing while canPause is false. Pausing sets Time.timeScale to 0, which stops scaled
    /// time and FixedUpdate, and pauses all FMOD events. currentState is not changed. The pause and
    /// remapping buttons are only interactable while paused.
    /// </summary>
    public void TogglePause()
    {
        if (canPause)
        {
            isPaused = !isPaused;
            if (isPaused == false)
            {
                pauseMenuGroup.alpha = 0;
                pauseMenuGroup.interactable = false;
                pauseButton.interactable = false;
                pauseMenuGroup.blocksRaycasts = false;
                pauseControllerRemapping.interactable = false;
                Time.timeScale = 1;
                FMODUnity.RuntimeManager.PauseAllEvents(false);
            }
            else
            {
                pauseMenuGroup.alpha = 1;
                pauseMenuGroup.interactable = true;
                pauseButton.interactable = true;
                pauseMenuGroup.blocksRaycasts = true;
                Time.timeScale = 0;
                pauseControllerRemapping.interactable = true;
                FMODUnity.RuntimeManager.PauseAllEvents(true);
            }
        }
    }
    //used to activate quips and stuff
    public void ActivateQuip()
    {
        // Passes whichever character dialogueUI last marked as speaking.
        QuipManager.Instance.ActivateQuip(dialogueUI.currentSpeakingCharacter);
    }
    public void PlayDelAnimation(string animState)
    {
        delControl.anim.Play(animState);
    }
    //another debug stuff
    [YarnCommand("demoend")]
    public void EndDemo()
    {
        // Time.timeScale survives scene loads, so it is reset before leaving in case the game was
        // paused.
        Time.timeScale = 1;
        SceneManager.LoadScene("DEMO END");
    }
    public void ShowAllText()
    {
        cutscenePlayer.SkipTypewriter();
        slideshowPlayer.SkipTypewriter();
    }

    //more for troubleshooting... lol
    [YarnCommand("checkS5")]
    public void CheckS5()
    {
        //we don't want the transitions to play unless it's actually going from s4 to s5
        if (currentSection == Sections.Section4)
        {
            director.PlayAnimation("SECTION_5_TRANSITION");
        }
    }

    //Used to get Good Ending;
    public void GoodEnding()
    {
        // Single mode unloads every loaded scene, the additive section included.
        SceneManager.LoadSceneAsync("GoodEnding", LoadSceneMode.Single);
    }
    [YarnCommand("badending")]
    //Used to get Bad Ending;
    public void BadEnding()
    {
        SceneManager.LoadSceneAsync("BadEnding", LoadSceneMode.Single);
    }
    /// <summary>
    /// Yarn command handler; the argument is not used. startNode is the current node, so a load
    /// resumes from the top of that node. Positions are stored without z. The same "sections"
    /// argument is passed on every save.
    /// </summary>
    public void Save(string[] parameter)
    {
        #region Save Obj
        //to put where del is in the save so it isn't just resetting all the time
        Vector2 delPosition = delControl.transform.position;
        Vector2 barrettPosition = barretFollow.transform.position;
        //had to make a save object to convert all the values to fit the file
        SaveObject saveObject = new SaveObject
        {
            saveBruises = bruises,
            saveFaith = faith,
            saveDelhunger = hunger,
            saveBarretthunger = hungerBarrett,
            saveBarrettmorale = morale,
            saveChips = chips,
            saveGranolabars = granolaBars,
            saveChocolate = chocolate,
            saveNoodles = noodles,
            saveBeans = beans,
            saveCheese = cheese,
            saveDelPosition = delPosition,
            saveBarrettPosition = barrettPosition,
            startNode = dialogueRunner.CurrentNodeName,
            accessibleOption = hasAccessibilityBruises
        };
        #endregion
        Debug.Log(SaveManager.SAVE_FOLDER);
        SaveManager.Save(JsonUtility.ToJson(saveObject), "sections");
        Debug.Log("Saved the game.");
    }

    /// <summary>
    /// Flips the setting and stores it in PlayerPrefs "accessible"; Start reads that key when
    /// loading, in place of the save file's value.
    /// </summary>
    public void AccessibleToggle()
    {
        hasAccessibilityBruises = !hasAccessibilityBruises;
        if (hasAccessibilityBruises == true)
        {
            //save this on player prefs for changing scenes and stuff
            PlayerPrefs.SetInt("accessible", 1);
            accessibleFill.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("accessible", 0);
            accessibleFill.SetActive(false);
        }
    }
    #endregion
}

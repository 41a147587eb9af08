// The host's part of the main scene: builds in code the objects the game's scene file holds, wired
// as its inspector would be, then activates them so Awake, OnEnable and Start run as in Unity.
// Sprites and timelines are blank placeholders. The tests build their scene with it too.
using System.Reflection;
using Cinemachine;
using Febucci.UI;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Interactions;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Yarn.Unity;

/// <summary>
/// Builds the scene in code and hands back its GameManager; the shared root field ties Make's
/// default parent to the Scene object that Build is building.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Parent of every object Make creates without an explicit parent. Build sets it to the
    /// inactive Scene object before its first Make call.
    /// </summary>
    static Transform root;

    /// <summary>
    /// Names and tags a new GameObject and places it under parent, or under root if parent is null.
    /// It then adds one T and returns it. Under the inactive root, T's Awake and OnEnable wait
    /// until Build activates the scene.
    /// </summary>
    public static T Make<T>(string name, string tag = "Untagged", Transform parent = null) where T : Component, new()
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent ?? root);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Blank timeline whose only content is its fixed length. For example, Timeline(0.25) gives the
    /// quarter-second fast fade.
    /// </summary>
    public static TimelineAsset Timeline(double seconds) => new TimelineAsset { fixedDuration = seconds };

    /// <summary>
    /// Pairs a Yarn-facing ID with a blank timeline of the given length.
    /// </summary>
    static TEMPLATESO Template(string id, double seconds) => new TEMPLATESO { ID = id, asset = Timeline(seconds) };

    /// <summary>
    /// GameManager and DialogueUI call ShowText on the returned player. The TMP_Text goes on the
    /// same GameObject, where the player's text lives.
    /// </summary>
    static TextAnimatorPlayer TextBox(string name, Transform parent)
    {
        var player = Make<TextAnimatorPlayer>(name, parent: parent);
        player.gameObject.AddComponent<TMP_Text>();
        return player;
    }

    /// <summary>
    /// Makes n separate blank sprites, one new object per slot, so no two slots share a sprite.
    /// </summary>
    static Sprite[] Sprites(int n)
    {
        var sprites = new Sprite[n];
        for (int i = 0; i < n; i++) sprites[i] = new Sprite();
        return sprites;
    }

    /// <summary>A child scavengeable object of the parent, tagged "Scavengeable", at x.</summary>
    static ScavengeableObject Scavengeable(string name, Transform parent, float x, GameObject icon)
    {
        var obj = Make<ScavengeableObject>(name, "Scavengeable", parent);
        obj.transform.position = new Vector3(x, 1f);
        // The collider is what Program passes to Del's OnTriggerEnter2D. That handler also checks
        // the "Scavengeable" tag set just above.
        obj.gameObject.AddComponent<Collider2D>();
        // Every renderer, material and sprite slot is filled so no component meets an empty field
        // during a search.
        obj.sprRenderer = obj.gameObject.AddComponent<SpriteRenderer>();
        obj.hasntInteractedMaterial = new Material();
        obj.hasInteractedMaterial = new Material();
        obj.spriteUninteracted = new Sprite();
        obj.spriteInteracted = new Sprite();
        obj.minigameImage = new Sprite();
        obj.iconPrefab = icon;
        return obj;
    }

    /// <summary>Builds and wakes the scene; its load finishes, and Start runs, at the next Engine.Step.</summary>
    public static GameManager Build(params string[] yarnScripts)
    {
        // The scene load is only requested here. The objects below are built while it is pending.
        SceneManager.LoadScene("Game", LoadSceneMode.Single);
        var scene = new GameObject("Scene");
        // Everything stays inactive while it is wired. DelController, FaithGame and DialogueUI
        // look up "Interact" in OnEnable, so it must not run before playerInput.actions exists.
        scene.SetActive(false);
        root = scene.transform;

        Make<Camera>("Main Camera", "MainCamera");
        var playerCamera = Make<CinemachineVirtualCamera>("PlayerCam", "Camera");
        // The player camera gets priority 1, below the 10 that a new virtual camera has.
        playerCamera.Priority = 1;

        var input = Make<PlayerInput>("PlayerInput");
        input.actions = ScriptableObject.CreateInstance<InputActionAsset>();
        // Interact gets a hold interaction and Move gets none. Program drives both: it presses and
        // releases Interact and sets Move's value.
        input.actions.AddAction("Interact").interaction = new HoldInteraction();
        input.actions.AddAction("Move");

        // The button and icon templates sit under an inactive parent, so the templates themselves
        // never wake.
        var prefabs = new GameObject("Prefabs");
        prefabs.transform.SetParent(root);
        prefabs.SetActive(false);
        var button = new GameObject("Button");
        button.transform.SetParent(prefabs.transform);
        // This icon is the iconPrefab handed to each scavengeable below.
        var icon = Make<UpdateItemIcon>("ItemIcon", parent: prefabs.transform);
        icon.itemIcons = Sprites(6);
        icon.rend = icon.gameObject.AddComponent<SpriteRenderer>();
        icon.secondRenderer = Make<SpriteRenderer>("SecondIcon", parent: icon.transform);

        var gm = Make<GameManager>("GameManager");
        // Mirrors the inspector wiring, so invoking OnGameStateChange calls ChangeGameState.
        gm.OnGameStateChange.AddListener(gm.ChangeGameState);
        gm.playerInput = input;
        // Camera.main is found through the MainCamera tag given to the first object built.
        gm.mainCamera = Camera.main;
        gm.playerCamera = playerCamera;

        // Canvases: the minigames come first, so their Interact handlers run before Del's.
        var bruisesGroup = Make<CanvasGroup>("BruisesCanvas", "BruisesCont");
        var bruises = bruisesGroup.gameObject.AddComponent<BruisesGame>();
        bruises.playerInput = input;
        bruises.itemImage = Make<Image>("Item", parent: bruisesGroup.transform);
        bruises.cracks = Make<Image>("Cracks", parent: bruisesGroup.transform);
        bruises.titleOfGame = Make<Image>("Title", parent: bruisesGroup.transform);
        bruises.crackingSprites = Sprites(8);
        // One crack value for each of the eight cracking sprites.
        bruises.crackValues = new int[8];
        bruises.holdELabel = new Sprite();
        bruises.mashELabel = new Sprite();

        var faithGroup = Make<CanvasGroup>("FaithCanvas", "FaithCont");
        var faith = faithGroup.gameObject.AddComponent<FaithGame>();
        faith.playerInput = input;
        faith.itemImage = Make<Image>("Item", parent: faithGroup.transform);
        // The prompt starts hidden. FaithGame.Prompts shows it in turn, and Program reads its
        // activeSelf to decide when to press.
        faith.prompt = new GameObject("Prompt");
        faith.prompt.transform.SetParent(faithGroup.transform);
        faith.prompt.SetActive(false);

        var cutsceneGroup = Make<CanvasGroup>("CutsceneCanvas", "CutsceneCont");
        gm.cutsceneCanvasGroup = cutsceneGroup;
        gm.cutscenePlayer = TextBox("CutsceneText", cutsceneGroup.transform);

        var slideshowGroup = Make<CanvasGroup>("SlideshowCanvas", "SlideshowCont");
        gm.slideshowCanvasGroup = slideshowGroup;
        gm.slideshowPlayer = TextBox("SlideshowText", slideshowGroup.transform);
        var skip = Make<SkipContainer>("SkipContainer", parent: slideshowGroup.transform);
        skip.playerInput = input;
        skip.anim = skip.gameObject.AddComponent<Animator>();
        skip.transitionTime = 1f;
        skip.smokeObj = new GameObject("Smoke");
        skip.smokeObj.transform.SetParent(slideshowGroup.transform);
        // GameManager holds the skip container's GameObject, not the component.
        gm.skipContainer = skip.gameObject;

        var inventoryGroup = Make<CanvasGroup>("InventoryCanvas", "InventoryCont");
        gm.inventoryCanvasGroup = inventoryGroup;
        gm.inventoryContainer = inventoryGroup.gameObject;
        var inventory = inventoryGroup.gameObject.AddComponent<InventoryManager>();
        inventory.panelWarning = new GameObject("Warning");
        inventory.panelWarning.transform.SetParent(inventoryGroup.transform);
        inventory.itemCounts = new Text[6];
        for (int i = 0; i < 6; i++) inventory.itemCounts[i] = Make<Text>("Count" + i, parent: inventoryGroup.transform);
        gm.inventoryManager = inventory;
        // An empty array, not null, so code that walks it finds nothing to do.
        gm.itemObjects = new ItemSO[0];

        var pauseGroup = Make<CanvasGroup>("PauseMenu");
        // The pause menu starts invisible. Program prints this alpha after TogglePause.
        pauseGroup.alpha = 0;
        gm.pauseMenuGroup = pauseGroup;
        gm.pauseButton = Make<Button>("MainMenuButton", parent: pauseGroup.transform);
        gm.pauseControllerRemapping = Make<Button>("RemapButton", parent: pauseGroup.transform);
        gm.accessibleFill = new GameObject("AccessibleFill");
        gm.accessibleFill.transform.SetParent(pauseGroup.transform);

        // Lists the cutscene, slideshow, inventory, bruises and faith canvases; the pause menu is
        // not in it.
        gm.canvasGroups = new[] { cutsceneGroup, slideshowGroup, inventoryGroup, bruisesGroup, faithGroup };
        gm.bruisesGameGroup = bruisesGroup;
        gm.bruisesGameController = bruises;
        gm.faithGameGroup = faithGroup;
        gm.faithGameController = faith;

        var del = Make<DelController>("Del");
        // Del starts left of both objects. At speed 3 he covers the 3.585 units to the crate at x
        // 1 in about 1.2 seconds.
        del.transform.position = new Vector3(-2.585f, 1f);
        del.anim = del.gameObject.AddComponent<Animator>();
        del.rb = del.gameObject.AddComponent<Rigidbody2D>();
        del.playerInput = input;
        del.speed = 3f;
        del.buttonPrefab = button;
        gm.delControl = del;
        var barrett = Make<BarrettFollower>("Barrett");
        barrett.transform.position = new Vector3(-3.48f, 1f);
        gm.barretFollow = barrett;
        // Del's body and a new body for Barrett, in that order.
        gm.characterRBs = new[] { del.rb, barrett.gameObject.AddComponent<Rigidbody2D>() };

        var fader = Make<BlackFader>("BlackFader");
        fader.director = fader.gameObject.AddComponent<UnityEngine.Playables.PlayableDirector>();
        fader.fadeIn = Timeline(1);
        fader.fadeOut = Timeline(1);
        fader.fadeOutFast = Timeline(0.25);
        var director = Make<CutsceneDirector>("Director");
        director._playableDirector = director.gameObject.AddComponent<UnityEngine.Playables.PlayableDirector>();
        // IDs are what Yarn commands name. INTRO and SECTION_5_TRANSITION each run for 2 seconds.
        director.assets = new[] { Template("INTRO", 2), Template("SECTION_5_TRANSITION", 2) };
        director.scavengeCamera = playerCamera;
        director.blackFader = fader;
        director.del = del.transform;
        gm.director = director;
        var slideshow = Make<SlideshowDirector>("Slideshow");
        slideshow._imageRect = slideshow.gameObject.AddComponent<RectTransform>();
        slideshow._playableDirector = slideshow.gameObject.AddComponent<UnityEngine.Playables.PlayableDirector>();
        slideshow.slideshowAssets = new[] { Template("SLIDES_1", 3) };
        gm.slideshowDirector = slideshow;

        var runner = Make<DialogueRunner>("Dialogue");
        runner.yarnScripts = yarnScripts;
        runner.startAutomatically = false;
        // The variable storage sits on the runner's own GameObject.
        runner.variableStorage = runner.gameObject.AddComponent<VariableStorageFA>();
        var ui = runner.gameObject.AddComponent<DialogueUI>();
        ui.playerInput = input;
        runner.dialogueUI = ui;
        var getSet = runner.gameObject.AddComponent<VariablesGetSet>();
        // The runner goes into VariablesGetSet's private dialogueRunner field by reflection. If
        // that field is renamed, GetField returns null and SetValue throws.
        typeof(VariablesGetSet).GetField("dialogueRunner", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(getSet, runner);
        gm.dialogueRunner = runner;
        gm.dialogueUI = ui;

        var quips = Make<QuipManager>("QuipManager");
        quips.dialogueRunner = runner;
        // The three quip boxes are children of the QuipManager. Each one's Animator is added on
        // the box's own GameObject.
        ui.delQuipPlayer = TextBox("DelQuip", quips.transform);
        ui.barrettQuipPlayer = TextBox("BarrettQuip", quips.transform);
        ui.barrettCarryQuipPlayer = TextBox("BarrettCarryQuip", quips.transform);
        quips.delQuipAnimator = ui.delQuipPlayer.gameObject.AddComponent<Animator>();
        quips.barrettQuipAnimator = ui.barrettQuipPlayer.gameObject.AddComponent<Animator>();
        quips.barrettCarryQuipAnimator = ui.barrettCarryQuipPlayer.gameObject.AddComponent<Animator>();

        // The DJ's Start creates and starts the music instance once the scene wakes.
        gm.dj = Make<FMOD_DJ>("DJ");
        gm.steamAchievements = Make<SteamAchievementsHandler>("Steam");

        var scavengeables = Make<ScavengeablesParent>("Scavengeables");
        // The crate's Bruises stat sends Del's Interact to the bruises minigame.
        var crate = Scavengeable("Crate", scavengeables.transform, 1f, icon.gameObject);
        crate.stat = WhatStatDoIAdd.Bruises;
        crate.food = ItemType.Chips;
        crate.difficulty = 1;
        crate.animType = AnimationType.Kick;
        crate.objectMat = ObjectMaterial.Wood;
        // The shrine's Faith stat leads to FaithGame. Its prompts split the 3 seconds set here:
        // with three prompts, each shows for 1 second.
        var shrine = Scavengeable("Shrine", scavengeables.transform, 4f, icon.gameObject);
        shrine.stat = WhatStatDoIAdd.Faith;
        shrine.food = ItemType.Beans;
        shrine.timeToSearch = 3f;
        shrine.animType = AnimationType.Search;

        // Activation runs Awake and OnEnable now. Start follows at the next engine step.
        scene.SetActive(true);
        return gm;
    }
}

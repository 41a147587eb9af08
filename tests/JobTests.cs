/*
 * Exercises the game end to end: each test builds the main scene through the GameTest helpers, or
 * adds bare components itself, then drives it by running Yarn nodes, pressing input actions or
 * calling methods, and checks the resulting state. Time advances by Engine.Step, one frame, and
 * Engine.Run, a span of seconds, so each assertion depends on the steps taken before it. A command
 * such as <<changestate GameManager SLIDESHOW>> reaches the active GameObject named by its first
 * word. A command with no words after its name, such as <<savegame>>, runs only through an added
 * handler.
 */
using System.IO;
using System.Linq;
using Cinemachine;
using FMODUnity;
using Febucci.UI;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, each started the way the job starts.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Hunger and chips are set between MainScene.Build and the first Engine.Step, which is why
    /// Scene() is not used here. The test expects that first step to zero them and to start
    /// SECTION_1.
    /// </summary>
    [Fact]
    public void NewGameResetsStatsAppliesRebindsAndStartsSection1()
    {
        var controls = Add<RebindSaveLoad>("Controls");
        controls.actions = ScriptableObject.CreateInstance<InputActionAsset>();
        controls.actions.AddAction("Interact").ApplyBindingOverride("<Keyboard>/f");
        // Disabling the RebindSaveLoad stores the f-key override, which the rebind test below
        // finds in PlayerPrefs under rebinds. The new game is expected to apply it to
        // gm.playerInput.
        controls.gameObject.SetActive(false);

        GameManager gm = MainScene.Build(Node("SECTION_1", "DEL: Morning."));
        gm.hunger = 5;
        gm.chips = 3;
        Engine.Step();

        Assert.Equal(0, gm.hunger);
        Assert.Equal(0, gm.chips);
        Assert.Contains("<Keyboard>/f", gm.playerInput.actions.SaveBindingOverridesAsJson());
        Assert.Equal("SECTION_1", gm.dialogueRunner.CurrentNodeName);
        // The DEL: speaker prefix is expected to be stripped from the shown line.
        Assert.Equal("Morning.", gm.cutscenePlayer.text);
    }

    /// <summary>
    /// The saved values must win over a fresh start because wantsLoad is 1 and savePath points at
    /// the file written here.
    /// </summary>
    [Fact]
    public void ContinueRestoresTheSavedGame()
    {
        string path = Path.Combine(SaveManager.SAVE_FOLDER, "saveSection5.json");
        File.WriteAllText(path, JsonUtility.ToJson(new GameManager.SaveObject
        {
            saveBruises = 3, saveChips = 4, startNode = "SECTION_4", accessibleOption = false,
            saveDelPosition = new Vector2(7, 2), saveBarrettPosition = new Vector2(6, 2)
        }));
        PlayerPrefs.SetInt("wantsLoad", 1);
        PlayerPrefs.SetString("savePath", path);
        // PlayerPrefs has accessible at 1 while the save holds accessibleOption false. The asserts
        // expect the PlayerPrefs value to decide accessibility.
        PlayerPrefs.SetInt("accessible", 1);

        GameManager gm = Scene(Node("SECTION_1", "DEL: Morning."), Node("SECTION_4", "DEL: Back again."));

        Assert.Equal(3, gm.bruises);
        Assert.Equal(4, gm.chips);
        Assert.Equal(7, gm.delControl.transform.position.x);
        Assert.Equal(6, gm.barretFollow.transform.position.x);
        Assert.Equal("SECTION_4", gm.dialogueRunner.CurrentNodeName);
        Assert.True(gm.hasAccessibilityBruises);
        Assert.True(gm.accessibleFill.activeSelf);
        // wantsLoad is expected back at 0 once the save has been read.
        Assert.Equal(0, PlayerPrefs.GetInt("wantsLoad"));
    }

    /// <summary>
    /// currentSection, not the node name, picks the file: Section7 gives saveSection7.json, while
    /// the running node S7 is stored as startNode.
    /// </summary>
    [Fact]
    public void SavegameWritesTheSectionsFile()
    {
        GameManager gm = Scene(Node("S7", "<<savegame>>"));
        gm.currentSection = Sections.Section7;
        gm.faith = 2;
        gm.noodles = 1;
        gm.delControl.transform.position = new Vector3(5, 1);

        // <<savegame>> has no words after its name, so the runner can only run it through an added
        // command handler; otherwise it logs an error and goes on.
        Run(gm, "S7");

        var save = JsonUtility.FromJson<GameManager.SaveObject>(File.ReadAllText(SaveManager.SAVE_FOLDER + "saveSection7.json"));
        Assert.Equal(2, save.saveFaith);
        Assert.Equal(1, save.saveNoodles);
        Assert.Equal(5, save.saveDelPosition.x);
        Assert.Equal("S7", save.startNode);
    }

    [Fact]
    public void ChangestateShowsTheStatesCanvasGroups()
    {
        // The runner finds the active GameObject named GameManager and calls its changestate
        // method with SLIDESHOW as the one argument.
        GameManager gm = Scene(Node("SLIDES", "<<changestate GameManager SLIDESHOW>>"));

        Run(gm, "SLIDES");

        Assert.Equal(GameState.Slideshow, gm.currentState);
        // The scene is expected to begin in Cutscene, which becomes previousState when the
        // slideshow starts.
        Assert.Equal(GameState.Cutscene, gm.previousState);
        Assert.Equal(1, gm.slideshowCanvasGroup.alpha);
        Assert.Equal(0, gm.cutsceneCanvasGroup.alpha);
        Assert.Equal(DialogueType.Slideshow, gm.dialogueUI.currentDialogueType);
        Assert.All(gm.characterRBs, rb => Assert.False(rb.simulated));
    }

    [Fact]
    public void LoadsectionSwapsTheSectionScene()
    {
        GameManager gm = Scene(Node("GO2", "<<loadsection GameManager 2>>"), Node("GO3", "<<loadsection GameManager 3>>"));
        new GameObject("Barrel") { tag = "Scavengeable" };
        new GameObject("SectionCam") { tag = "Camera" }.AddComponent<CinemachineVirtualCamera>();
        // The Barrel tagged Scavengeable was added after the scene started, and the count is still
        // 2. The test expects 3 only after <<loadsection GameManager 2>>, along with two director
        // cameras once SectionCam exists.
        Assert.Equal(2, gm.objectsToScavenge);
        Run(gm, "GO2");

        Assert.Contains("Section2", SceneManager.loadedSceneNames);
        Assert.Equal(3, gm.objectsToScavenge);
        Assert.Equal(2, gm.director.cameras.Count);

        Run(gm, "GO3");
        // Run steps one frame; the extra step lets the swap finish, after which Section2 must be
        // gone and only Game and Section3 loaded.
        Engine.Step();
        Assert.Equal(new[] { "Game", "Section3" }, SceneManager.loadedSceneNames);
        Assert.Equal(Sections.Section3, gm.currentSection);
    }

    [Fact]
    public void BruisesScavengingFindsTwoItemsByMashing()
    {
        // Scene() with no nodes: scavenging needs no dialogue.
        GameManager gm = Scene();
        // WalkTo holds Move right until Del reaches the Crate's x, then sends the trigger. The
        // Button prompt is expected while the Crate is in proximity.
        ScavengeableObject crate = WalkTo(gm, "Crate");
        Assert.Same(crate.gameObject, gm.delControl.objectInProximity);
        Assert.NotNull(GameObject.Find("Button"));

        // The first Interact starts the bruises mini-game; with the 14 presses below, 15 in all,
        // the test expects two items found.
        Interact(gm);
        Assert.Equal(GameState.BruisesGame, gm.currentState);
        Assert.Equal(1, gm.bruisesGameGroup.alpha);
        for (int i = 0; i < 14; i++) Interact(gm);
        // One more frame lets the mini-game close and return to Scavenging before the checks.
        Engine.Step();

        Assert.Equal(GameState.Scavenging, gm.currentState);
        Assert.Equal(2, gm.chips);
        Assert.Equal(1, gm.objectsToScavenge);
        Assert.True(GameObject.Find("SecondIcon").activeSelf);
        Assert.Null(GameObject.Find("Button"));
        // The found Crate is expected in prfectedItem0.json in the save folder.
        Assert.Contains("Crate", File.ReadAllText(SaveManager.SAVE_FOLDER + "prfectedItem0.json"));
    }

    [Fact]
    public void FaithScavengingCountsAnsweredPrompts()
    {
        GameManager gm = Scene();
        WalkTo(gm, "Shrine");

        Interact(gm);
        Assert.Equal(GameState.FaithGame, gm.currentState);
        // Interact is pressed only on frames where the prompt is showing. The loop ends when the
        // state leaves FaithGame, and a last step lets it settle before beans is checked.
        while (gm.currentState == GameState.FaithGame)
        {
            if (gm.faithGameController.prompt.activeSelf) Interact(gm);
            Engine.Step();
        }
        Engine.Step();

        Assert.Equal(2, gm.beans);
        Assert.Equal(1, gm.objectsToScavenge);
    }

    [Fact]
    public void InventoryShowsTheCountsAndFakeinventoryTogglesTheScreen()
    {
        GameManager gm = Scene(Node("INV", "<<changestate GameManager INVENTORY>>"), Node("FAKE", "<<fakeinventory GameManager true>>"));
        gm.cheese = 1;
        gm.chips = 3;

        Run(gm, "INV");
        // The six counts are read in slot order: cheese is expected in the first slot, chips in
        // the fifth, and every other slot at 0.
        Assert.Equal(new[] { "1", "0", "0", "0", "3", "0" }, gm.inventoryManager.itemCounts.Select(t => t.text));
        Assert.Equal(1, gm.inventoryCanvasGroup.alpha);

        gm.ChangeGameState(GameState.Scavenging);
        // From Scavenging, <<fakeinventory GameManager true>> is expected to show the inventory
        // screen but leave it non-interactable.
        Run(gm, "FAKE");
        Assert.Equal(1, gm.inventoryCanvasGroup.alpha);
        Assert.False(gm.inventoryCanvasGroup.interactable);
    }

    [Fact]
    public void QuipsOpenGoOnHideAndRunTheQueuedNode()
    {
        GameManager gm = Scene(Node("QUIP", "DEL: Look.", "BARRETT: Yeah."), Node("NEXT", "DEL: Again."));
        gm.ChangeGameState(GameState.Scavenging);
        QuipManager quips = QuipManager.Instance;

        var starter = Add<QuipStarter>("Starter");
        starter.node = "QUIP";
        // QuipStart is called twice and NEXT is queued while QUIP is starting. The asserts expect
        // QUIP's first line to show and NEXT to wait until the quip has hidden.
        starter.QuipStart();
        starter.QuipStart();
        quips.StartOverworldQuip("NEXT");
        Engine.Step();
        Assert.Equal("Look.", gm.dialogueUI.delQuipPlayer.text);
        Assert.Equal("Appear Quip", quips.delQuipAnimator.lastPlayed);
        // Interact is expected not to move a quip on: Barrett's line is still empty and appears
        // only after 2.2 s have passed.
        Interact(gm);
        Assert.Equal("", gm.dialogueUI.barrettQuipPlayer.text);

        Engine.Run(2.2f);
        Assert.Equal("Yeah.", gm.dialogueUI.barrettQuipPlayer.text);
        quips.ActivateQuip("BARRETTC");
        // The repeated ActivateQuip of BARRETTC adds nothing, so activatedQuips holds each
        // animator once, in activation order.
        quips.ActivateQuip("BARRETTC");
        Assert.Equal(new[] { quips.delQuipAnimator, quips.barrettQuipAnimator, quips.barrettCarryQuipAnimator }, quips.activatedQuips);
        // After another 5.2 s every quip has disappeared and the list is empty; 2 s more and the
        // queued NEXT node runs in the quip player.
        Engine.Run(5.2f);
        Assert.Equal("Disappear Quip", quips.barrettQuipAnimator.lastPlayed);
        Assert.Empty(quips.activatedQuips);
        Engine.Run(2f);
        Assert.Equal("NEXT", gm.dialogueRunner.CurrentNodeName);
        Assert.Equal("Again.", gm.dialogueUI.delQuipPlayer.text);
    }

    [Fact]
    public void PlayanimationBindsControlTracksAndLinesGoOnWithInteract()
    {
        GameManager gm = Scene(Node("CUT", "<<playanimation Director TRUCK>>", "DEL: Hold on.", "<<changestate GameManager SCAVENGE>>"));
        TimelineAsset timeline = MainScene.Timeline(2);
        // The control track's name ends in Section7 and the Truck object is tagged Truck7;
        // playanimation is expected to bind that object to the clip's sourceGameObject.
        var clip = (ControlPlayableAsset)timeline.CreateTrack<ControlTrack>("Truck_Section7").CreateClip<ControlPlayableAsset>().asset;
        // TRUCK is the ID the Yarn command names, looked up in the director's assets.
        gm.director.assets = new[] { new TEMPLATESO { ID = "TRUCK", asset = timeline } };
        var truck = new GameObject("Truck") { tag = "Truck7" };

        Run(gm, "CUT");

        PlayableDirector director = gm.director._playableDirector;
        Assert.Equal(PlayState.Playing, director.state);
        Assert.Same(timeline, director.playableAsset);
        Assert.Same(truck, director.GetReferenceValue(clip.sourceGameObject.exposedName, out _));
        Assert.Equal("Hold on.", gm.cutscenePlayer.text);
        // The state stays Cutscene while Hold on. is showing; Interact completes the line, and the
        // node's last command then switches to Scavenging.
        Engine.Step();
        Assert.Equal(GameState.Cutscene, gm.currentState);
        Interact(gm);
        Engine.Step();
        Assert.Equal(GameState.Scavenging, gm.currentState);
    }

    [Fact]
    public void SlideshowPlaysAndHoldingInteractSkipsToSection3()
    {
        GameManager gm = Scene(Node("SLIDES", "<<changestate GameManager SLIDESHOW>>", "<<playslideshow Slideshow SLIDES_1>>", "DEL: Long ago."),
            Node("SECTION_3_BEGINNING", "DEL: Later."));
        Run(gm, "SLIDES");
        Engine.Step();
        Assert.Equal("Long ago.", gm.slideshowPlayer.text);
        // canContinue is false while the slideshow plays.
        Assert.False(gm.slideshowDirector.canContinue);

        // With the skip container active, holding Interact for 9 s is expected to play Skip_On,
        // pause the slideshow director and jump to SECTION_3_BEGINNING.
        gm.skipContainer.SetActive(true);
        gm.playerInput.actions["Interact"].Press();
        gm.playerInput.actions["Interact"].Hold();
        Engine.Run(9f);

        Assert.Equal("Skip_On", gm.skipContainer.GetComponent<Animator>().lastPlayed);
        Assert.Equal(PlayState.Paused, gm.slideshowDirector._playableDirector.state);
        Assert.Equal("SECTION_3_BEGINNING", gm.dialogueRunner.CurrentNodeName);
        Assert.Equal("Later.", gm.slideshowPlayer.text);
    }

    [Fact]
    public void SubtitleMixerShowsTheHeaviestClip()
    {
        var box = Add<TMP_Text>("Subtitle");
        var typer = box.gameObject.AddComponent<TextAnimatorPlayer>();
        var track = new SubtitleTrack();
        var director = box.gameObject.AddComponent<PlayableDirector>();
        director.Play(MainScene.Timeline(10));
        PlayableGraph graph = director.playableGraph;
        // The mixer is built on a 10 s timeline's graph with the text box as owner, and
        // ProcessFrame gets the box as its player data.
        Playable mixer = track.CreateTrackMixer(graph, box.gameObject, 2);
        var heavy = new SubtitleData { subtitleData = { text = "Run!", color = new Color(1, 0, 0, 1) } };
        // Weights are 0.75 and 0.25. The heavier clip's text and red are expected, with alpha 0.5
        // although its color has alpha 1, and the typewriter showing 1 to 3 letters after one
        // frame.
        mixer.ConnectInput(0, heavy.CreatePlayable(graph, box.gameObject), 0.75f);
        mixer.ConnectInput(1, new SubtitleData().CreatePlayable(graph, box.gameObject), 0.25f);

        ((ScriptPlayable<SubtitleMixer>)mixer).GetBehaviour().ProcessFrame(mixer, default, box);
        Engine.Step();

        Assert.Equal("Run!", box.text);
        Assert.Equal(1, box.color.r);
        Assert.Equal(0.5f, box.color.a);
        Assert.InRange(typer.lettersShown, 1, 3);
    }

    [Fact]
    public void ChangeportraitAndHeadsetSwapFaceAndHead()
    {
        GameManager gm = Scene(Node("FACES", "<<changeportrait Portrait SAD>>", "<<headset Head nod>>", "<<headset Head shake>>"));
        var portraits = Add<PortraitChanger>("Portrait");
        var sad = new PortraitTemplate { ID = "SAD", spr = new Sprite() };
        portraits.portraits = new[] { new PortraitTemplate { ID = "HAPPY", spr = new Sprite() }, sad };
        portraits.spr = portraits.gameObject.AddComponent<Image>();
        var head = Add<HeadAnimator>("Head").gameObject.AddComponent<Animator>();
        // One frame lets the new components start before the node runs.
        Engine.Step();

        Run(gm, "FACES");

        // SAD is picked from the two portraits by ID. After nod then shake, only shake is expected
        // in the head Animator's triggers.
        Assert.Same(sad.spr, portraits.spr.sprite);
        Assert.Equal(new[] { "shake" }, head.triggers);
    }

    [Fact]
    public void ZealotLeaderPosesMasksAndDies()
    {
        GameManager gm = Scene(Node("POINT", "<<setanim Leader point>>"), Node("STOP", "<<stopanim Leader>>"));
        var leader = Add<ZealotLeader>("Leader");
        var anim = leader.gameObject.AddComponent<Animator>();
        leader.zealotAnimators = new[] { Add<Animator>("Zealot1"), Add<Animator>("Zealot2") };
        Engine.Step();

        // setanim sets the named bool on the leader's Animator, and stopanim clears it.
        Run(gm, "POINT");
        Assert.True(anim.GetBool("point"));
        Run(gm, "STOP");
        Assert.False(anim.GetBool("point"));

        // MaskZealots is expected to set masked_idle within 0.35 s; DeadZealots fires dead once on
        // each zealot and sets the leader's dead bool.
        leader.MaskZealots();
        Engine.Run(0.35f);
        Assert.True(anim.GetBool("masked_idle"));
        leader.DeadZealots();
        Assert.All(leader.zealotAnimators, z => Assert.Equal(new[] { "dead" }, z.triggers));
        Assert.True(anim.GetBool("dead"));
    }

    [Fact]
    public void YarnReadsAndSetsTheStats()
    {
        // <<set $faith to 3>> stores the number 3, which prints as 3. {$faith} and {$place} are
        // read from the variable storage and {var("faith")} from the added function var, giving
        // Faith 3 and 3 at home.
        GameManager gm = Scene(Node("STATS", "<<set $faith to 3>>", "<<set $place to \"home\">>", "Faith {$faith} and {var(\"faith\")} at {$place}", "<<setvar(\"faith/5\")>>", "<<resethunger>>", "DEL: Done."));
        gm.hunger = 4;
        var storage = (Yarn.Unity.VariableStorageFA)gm.dialogueRunner.variableStorage;
        storage.defaultVariables = new[] { new Yarn.Unity.VariableStorageFA.DefaultVariable { name = "bruises", value = "2", type = Yarn.Value.Type.Number } };

        Run(gm, "STATS");
        Assert.Equal("Faith 3 and 3 at home", gm.cutscenePlayer.text);
        // Interact completes the shown line, so the runner goes on to the setvar("faith/5")
        // function call and the resethunger handler; the test expects faith 6 and hunger 0.
        Interact(gm);
        Engine.Step();
        Assert.Equal(6, gm.faith);
        Assert.Equal(0, gm.hunger);

        // ResetToDefaults is expected to push the default bruises value 2 into the game.
        storage.ResetToDefaults();
        Assert.Equal(2, gm.bruises);
    }

    [Fact]
    public void PauseFreezesTimeAndMainMenuFadesOutToTheMenu()
    {
        GameManager gm = Scene();
        // Pausing is expected to set timeScale to 0, show the pause menu and pause the music loop.
        gm.TogglePause();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, gm.pauseMenuGroup.alpha);
        Assert.True(gm.dj.musicLoops.isPaused);

        gm.AccessibleToggle();
        Assert.Equal(1, PlayerPrefs.GetInt("accessible"));

        gm.MainMenu();
        Assert.False(gm.dj.musicLoops.isPlaying);
        Assert.Equal(PlayState.Playing, gm.director.blackFader.director.state);
        // MainMenu fades out: Game is still the only scene at 4.9 s and is replaced by Main Menu
        // by 5.1 s, with timeScale back at 1.
        Engine.Run(4.9f);
        Assert.Equal(new[] { "Game" }, SceneManager.loadedSceneNames);
        Engine.Run(0.2f);
        Assert.Equal(new[] { "Main Menu" }, SceneManager.loadedSceneNames);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BadEndingLoadsItsSceneAndCoroutineEndingPlaysTheFinale()
    {
        GameManager gm = Scene(Node("END", "<<badending GameManager>>"));
        Run(gm, "END");
        // An extra frame after Run lets BadEnding replace the loaded scenes.
        Engine.Step();
        Assert.Equal(new[] { "BadEnding" }, SceneManager.loadedSceneNames);

        var ending = Add<CoroutineEnding>("Ending");
        ending._director = ending.gameObject.AddComponent<PlayableDirector>();
        ending._director.playableAsset = MainScene.Timeline(10);
        ending.finaleSongChoice = 2;
        // CoroutineEnding is expected to play its director by 4.1 s and set Music_State to
        // finaleSongChoice, 2, by 6.1 s; ChangeMusicState puts it back to 0.
        Engine.Run(4.1f);
        Assert.Equal(PlayState.Playing, ending._director.state);
        Engine.Run(2f);
        ending._bgMusic.getParameterByName("Music_State", out float song);
        Assert.Equal(2, song);
        ending.ChangeMusicState();
        ending._bgMusic.getParameterByName("Music_State", out song);
        Assert.Equal(0, song);
        ending.GoToMainMenu();
        Engine.Step();
        Assert.Equal(new[] { "Main Menu" }, SceneManager.loadedSceneNames);
    }

    [Fact]
    public void AchievementsAndPerfectsReachSteamWhileItRuns()
    {
        // Steam is marked as running before the scene is built.
        SteamManager.Initialized = true;
        GameManager gm = Scene(Node("WIN", "<<achievement ACH_SCAVENGER>>"));

        Run(gm, "WIN");
        // AddPerfect("bruises") is expected to raise the BRUISES stat to 1, and SetStat writes
        // ITEMS as given.
        gm.steamAchievements.AddPerfect("bruises");
        gm.steamAchievements.SetStat("ITEMS", 5);

        SteamUserStats.GetAchievement("ACH_SCAVENGER", out bool achieved);
        Assert.True(achieved);
        SteamUserStats.GetStat("BRUISES", out int perfects);
        Assert.Equal(1, perfects);
        SteamUserStats.GetStat("ITEMS", out int items);
        Assert.Equal(5, items);
    }

    [Fact]
    public void VolumeSliderShowsAndSetsTheBus()
    {
        RuntimeManager.GetBus("bus:/Music").setVolume(0.5f);
        var changer = Add<VolumeSoundChanger>("Volume");
        changer.busPath = "bus:/Music";
        changer.slider = changer.gameObject.AddComponent<Slider>();
        changer.slider.maxValue = 10;
        Engine.Step();
        // The slider shows the bus volume scaled to its maxValue: 0.5 × 10 gives 5. Moving it to 2
        // gives 2 / 10 = 0.2 on the bus.
        Assert.Equal(5, changer.slider.value);

        changer.slider.value = 2;
        changer.UpdateSliderOutput();
        RuntimeManager.GetBus("bus:/Music").getVolume(out float volume);
        Assert.Equal(0.2f, volume, 4);
    }

    [Fact]
    public void RebindsAreSavedOnDisableAndLoadedOnEnable()
    {
        var controls = Add<RebindSaveLoad>("Controls");
        controls.actions = ScriptableObject.CreateInstance<InputActionAsset>();
        controls.actions.AddAction("Jump").ApplyBindingOverride("<Keyboard>/w");
        controls.gameObject.SetActive(false);

        var fresh = new GameObject("Controls2");
        // Controls2 is inactive while the component is added, so actions is set before the enable
        // that loads the saved rebinds.
        fresh.SetActive(false);
        var loaded = fresh.AddComponent<RebindSaveLoad>();
        loaded.actions = ScriptableObject.CreateInstance<InputActionAsset>();
        loaded.actions.AddAction("Jump");
        fresh.SetActive(true);

        Assert.Equal(controls.actions.SaveBindingOverridesAsJson(), loaded.actions.SaveBindingOverridesAsJson());
        Assert.Contains("<Keyboard>/w", PlayerPrefs.GetString("rebinds"));
    }

    [Fact]
    public void CamerasSnapToPixelsAndEaseTowardTheTarget()
    {
        var vcam = Add<CinemachineVirtualCamera>("Cam");
        vcam.gameObject.AddComponent<RoundCameraPos>();
        vcam.transform.position = new Vector3(1.23f, 0.5f, -10);
        var main = Add<Camera>("Main Camera");
        main.gameObject.tag = "MainCamera";
        var follow = main.gameObject.AddComponent<SmoothCamera2D>();
        follow.target = Add<Transform>("Target").transform;
        follow.target.position = new Vector3(4, 0);
        Engine.Step();
        Engine.Step();

        // The virtual camera at x 1.23 is snapped to a 1/32 grid: 1.23 × 32 = 39.36, rounded to
        // 39, and 39/32 = 1.21875. z stays at -10.
        Assert.Equal(39f / 32f, vcam.State.FinalPosition.x);
        Assert.Equal(-10, vcam.State.FinalPosition.z);
        // After two frames the follow camera has moved partway toward x 4; after 2 s more it
        // equals 4 to two decimal places.
        Assert.InRange(follow.transform.position.x, 0.1f, 4f);
        Engine.Run(2f);
        Assert.Equal(4, follow.transform.position.x, 2);
    }

    [Fact]
    public void Section8TimelineRunsActivatesAndWaitsForE()
    {
        // activates8 and timelinerun have no target name, so they run only through added command
        // handlers.
        GameManager gm = Scene(Node("S8", "<<activates8>>", "<<timelinerun>>"));
        var s8 = Add<TimelineSection8>("Section8");
        var director = s8.gameObject.AddComponent<PlayableDirector>();
        director.playableAsset = MainScene.Timeline(30);
        s8.delForeground = Add<Animator>("DelFront");
        s8.barrettForeground = Add<Animator>("BarrettFront");
        var hidden = new GameObject("Car");
        hidden.SetActive(false);
        s8.gameObjectsToActivate = new[] { hidden };
        Engine.Step();

        Run(gm, "S8");
        Assert.True(hidden.activeSelf);
        Assert.Contains("del_forward", s8.delForeground.triggers);
        Assert.Equal(PlayState.Playing, director.state);

        // PauseAndResume is expected to hold the director's time through 0.5 s and let it move on
        // after the E key is pressed.
        s8.PauseAndResume();
        double held = director.time;
        Engine.Run(0.5f);
        Assert.Equal(held, director.time);
        Keyboard.current.eKey.Press();
        Engine.Run(0.5f);
        Assert.True(director.time > held);
    }

    [Fact]
    public void WorldPropsMoveTypeAndShowIcons()
    {
        var truck = Add<TruckBehavior>("Truck");
        truck.speed = 6;
        // At speed 6 the truck covers about 6 units in 1 s.
        Engine.Run(1f);
        Assert.Equal(6, truck.transform.position.x, 1);

        var gate = new GameObject("Gate");
        gate.SetActive(false);
        gate.AddComponent<GateAppear>().truck = truck.transform;
        // Gate, Year19 and Survivors start inactive so their fields are set before activation. On
        // activation the gate is expected at the truck's x plus 5.9, the typewriter to show 19XX,
        // and Survivors at the truck's x.
        gate.SetActive(true);
        Assert.Equal(truck.transform.position.x + 5.9f, gate.transform.position.x);

        var typer = Add<TextAnimatorPlayer>("Year");
        var year = new GameObject("Year19");
        year.SetActive(false);
        year.AddComponent<Starter19XX>().typewriter = typer;
        year.SetActive(true);
        Assert.Equal("19XX", typer.text);

        var survivors = new GameObject("Survivors");
        survivors.SetActive(false);
        survivors.AddComponent<SurvivorsDead>().del = truck.transform;
        survivors.SetActive(true);
        Assert.Equal(truck.transform.position.x, survivors.transform.position.x);

        var canister = Add<Canister>("Canister");
        canister.Delete();
        // Delete is expected to remove the canister, so Find gives null.
        Assert.Null(GameObject.Find("Canister"));

        var icon = Add<UpdateItemIcon>("Icon");
        icon.itemIcons = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        icon.rend = icon.gameObject.AddComponent<SpriteRenderer>();
        icon.secondRenderer = Add<SpriteRenderer>("Second");
        // chocolate is expected to select the fourth sprite, index 3, on both renderers.
        icon.UpdateItemIcons("chocolate", true);
        Assert.Same(icon.itemIcons[3], icon.rend.sprite);
        Assert.Same(icon.itemIcons[3], icon.secondRenderer.sprite);
    }
}

/*
 * Checks the game's rules through the GameTest helpers. Each test builds a scene, drives it with
 * simulated input, named dialogue nodes or direct calls, advances the clock with Engine.Step or
 * Engine.Run, and then asserts on state, saved files or loaded scene names. Scene and
 * MainScene.Build take dialogue nodes that Run later executes by name, and WalkTo and Interact act
 * for the player. Most assertions only hold after a step, because the shown code reads results one
 * frame or more after the triggering call.
 */
using System.IO;
using Cinemachine;
using FMOD.Studio;
using Steamworks;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// The press counts place the score marks: 5 presses give nothing, 11 give one chip and exactly
    /// 12 give two, so the first mark lies above 5 and the second is reached at 12.
    /// </summary>
    [Theory]
    [InlineData(5, 0)]
    [InlineData(11, 1)]
    [InlineData(12, 2)]
    public void BruisesScoresMustPassEachMark(int presses, int items)
    {
        GameManager gm = Scene();
        // Shortening the game to one second lets the single one-second run below end it and return
        // to Scavenging.
        gm.bruisesGameController.timeToFinish = 1;
        WalkTo(gm, "Crate");
        // This first Interact opens the minigame, and the loop then supplies the counted presses.
        Interact(gm);
        for (int i = 0; i < presses; i++) Interact(gm);
        Engine.Run(1f);

        Assert.Equal(GameState.Scavenging, gm.currentState);
        Assert.Equal(items, gm.chips);
        // Only the top score writes the item file and shows the icon, so both checks must fail for
        // zero or one item.
        Assert.Equal(items == 2, File.Exists(SaveManager.SAVE_FOLDER + "prfectedItem0.json"));
        Assert.Equal(items == 2, GameObject.Find("SecondIcon") != null);
    }

    [Fact]
    public void BruisesMilestonesCrackTheItemAndHoldingMashesWhenAccessible()
    {
        GameManager gm = Scene();
        BruisesGame bruises = gm.bruisesGameController;
        WalkTo(gm, "Crate");
        Interact(gm);
        // Three presses must show the third crack sprite and set the sound parameter to 2.
        for (int i = 0; i < 3; i++) Interact(gm);
        Assert.Same(bruises.crackingSprites[2], bruises.cracks.sprite);
        bruises.bruises_cracking.getParameterByName("Crack_State", out float crack);
        Assert.Equal(2, crack);
        // Disabling and re-enabling the object must not reset progress, because the next press
        // moves on to the fourth sprite.
        bruises.gameObject.SetActive(false);
        bruises.gameObject.SetActive(true);
        Interact(gm);
        Assert.Same(bruises.crackingSprites[3], bruises.cracks.sprite);

        gm.hasAccessibilityBruises = true;
        // WalkTo returns the object it reached, and setting its stat to Bruises makes the shrine
        // open the bruises game with the hold label.
        WalkTo(gm, "Shrine").stat = WhatStatDoIAdd.Bruises;
        Interact(gm);
        Assert.Same(bruises.holdELabel, bruises.titleOfGame.sprite);
        // With accessibility on, holding Interact for 1.5 seconds instead of tapping must still
        // earn the full two beans.
        gm.playerInput.actions["Interact"].Hold();
        Engine.Run(1.5f);
        Assert.Equal(2, gm.beans);
    }

    /// <summary>
    /// With no answers the reward is zero beans and sound value 3, and one answer gives one bean
    /// and sound value 4.
    /// </summary>
    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 1)]
    public void FaithGivesOneItemUnlessEveryOrNoPromptIsAnswered(int answers, int items)
    {
        GameManager gm = Scene();
        WalkTo(gm, "Shrine");
        Interact(gm);
        int answered = 0;
        while (gm.currentState == GameState.FaithGame)
        {
            // The post-increment counts each frame where the prompt is visible, so only the first
            // visible frames get a press. With answers = 1, the first visible frame tests 0 < 1
            // and presses, and every later frame tests 1 < 1 and does not.
            if (gm.faithGameController.prompt.activeSelf && answered++ < answers) Interact(gm);
            Engine.Step();
        }
        // One more frame after leaving FaithGame comes before the beans and the sound parameter
        // are read.
        Engine.Step();

        Assert.Equal(items, gm.beans);
        gm.faithGameController.victory_sounds.getParameterByName("Faith_Sound", out float sound);
        Assert.Equal(items > 0 ? 4 : 3, sound);
    }

    [Fact]
    public void SkillChecksCountObjectsAndTheLastStartsTheInventoryQuip()
    {
        GameManager gm = Scene(Node("inventory_fakeout", "DEL: Wait."), Node("inventory_transition", "DEL: Done."));
        gm.ChangeGameState(GameState.Scavenging);
        gm.currentSection = Sections.Section7;
        var crate = GameObject.Find("Crate").GetComponent<ScavengeableObject>();
        crate.itemString = "rocks";
        crate.amount = 2;

        // A rocks check only lowers the remaining count to 1: it leaves chips alone and starts no
        // dialogue.
        gm.MakeSkillCheck(crate);
        Assert.Equal(1, gm.objectsToScavenge);
        Assert.Equal(0, gm.chips);
        Assert.False(gm.dialogueRunner.IsDialogueRunning);

        crate.itemString = "cheese";
        // The second check uses the last remaining object, adds its amount of 2 to cheese and
        // starts the inventory_fakeout node.
        gm.MakeSkillCheck(crate);
        Assert.Equal(2, gm.cheese);
        Assert.Equal("inventory_fakeout", gm.dialogueRunner.CurrentNodeName);
    }

    [Fact]
    public void SaveFilesAreIndexedBySectionAndAMissingFileLoadsNull()
    {
        GameManager gm = Scene();
        // Section save indexes do not match section numbers: Section4 writes 5, Section62 writes
        // 6, Section7 writes 7 and Section2 writes 0.
        foreach (var (section, index) in new[] { (Sections.Section4, 5), (Sections.Section62, 6), (Sections.Section7, 7), (Sections.Section2, 0) })
        {
            gm.currentSection = section;
            SaveManager.Save("{}", "sections");
            Assert.True(File.Exists(SaveManager.SAVE_FOLDER + "saveSection" + index + ".json"));
        }
        gm.currentSection = Sections.Section4;
        // The scavengeables save in Section4 goes to prfectedItem4.json.
        SaveManager.Save("{}", "scavengeables");
        SaveManager.Save("{}", "other");

        Assert.True(File.Exists(SaveManager.SAVE_FOLDER + "prfectedItem4.json"));
        // Four section files plus that item file make five, so the other save must add no file,
        // and this count holds only if the folder starts empty.
        Assert.Equal(5, Directory.GetFiles(SaveManager.SAVE_FOLDER).Length);
        Assert.Null(SaveManager.Load(SaveManager.SAVE_FOLDER + "saveSection3.json"));
    }

    [Fact]
    public void YarnStatsAreClampedRoundedAndUnknownNamesChangeNothing()
    {
        // Each setvar takes a name and a value split by a slash. Bruises 9 is capped at 6,
        // hungerdel 20 gives hunger 10, and hungerbar -3 stops at 0. The unknown luck is ignored
        // and reads back as 0. Faith 2.5 becomes 2 and morale ends at 4, which fits
        // round-half-to-even rounding.
        GameManager gm = Scene(Node("RULES", "<<setvar(\"bruises/9\")>>", "<<setvar(\"morale/7\")>>", "<<setvar(\"hungerdel/20\")>>",
            "<<setvar(\"hungerbar/-3\")>>", "<<setvar(\"luck/3\")>>", "<<set $faith to 2.5>>", "<<set $moralebar to 3.5>>",
            "Luck {var(\"luck\")}, faith {$faith}"));

        Run(gm, "RULES");

        Assert.Equal(6, gm.bruises);
        Assert.Equal(10, gm.hunger);
        Assert.Equal(0, gm.hungerBarrett);
        Assert.Equal(2, gm.faith);
        Assert.Equal(4, gm.morale);
        Assert.Equal("Luck 0, faith 2", gm.cutscenePlayer.text);
    }

    [Fact]
    public void SkipIsCancelledByReleasingInteract()
    {
        GameManager gm = Scene(Node("SECTION_3_BEGINNING", "DEL: Later."));
        gm.ChangeGameState(GameState.Slideshow);
        gm.skipContainer.SetActive(true);
        var interact = gm.playerInput.actions["Interact"];

        // Letting go after half a second must cancel the skip before its animation plays.
        interact.Press();
        Engine.Run(0.5f);
        interact.Release();
        Engine.Run(1f);
        Assert.Null(gm.skipContainer.GetComponent<Animator>().lastPlayed);

        // Two short holds of 0.3 seconds, each released, followed by a nine-second wait must still
        // leave no dialogue running.
        for (int i = 0; i < 2; i++)
        {
            interact.Press();
            interact.Hold();
            Engine.Run(0.3f);
            interact.Release();
        }
        Engine.Run(9f);
        Assert.False(gm.dialogueRunner.IsDialogueRunning);
    }

    [Fact]
    public void SlideshowCommandsCutAnimateAndDisableSkip()
    {
        GameManager gm = Scene(Node("SLIDES", "<<playslideshow Slideshow SLIDES_1>>", "<<screenshake Slideshow 0.5>>", "<<setanim Images one>>",
            "<<setanim Images two>>", "<<cutslideshow Slideshow>>", "<<disableSkip SkipContainer>>"));
        gm.skipContainer.SetActive(true);
        var images = Add<SlideshowSetImages>("Images");
        images.anim = images.gameObject.AddComponent<Animator>();

        Run(gm, "SLIDES");

        // Only the last setanim trigger remains, so the earlier one has been replaced by the time
        // the node ends.
        Assert.Equal(new[] { "two" }, images.anim.triggers);
        Assert.Equal(PlayState.Paused, gm.slideshowDirector._playableDirector.state);
        Assert.False(gm.skipContainer.activeSelf);
    }

    [Fact]
    public void CutsceneCommandsMoveCamerasFadersAndPeople()
    {
        GameManager gm = MainScene.Build(Node("CAMS", "<<setcamera Director CloseUp>>"), Node("RESET", "<<resetcameras Director>>"),
            Node("FADE", "<<fadeout Director>>", "<<breakcutscene Director>>"), Node("PLACE", "<<placespeopleplaces Director>>"),
            Node("RESETY", "<<resety GameManager>>"));
        // The CloseUp camera and the Truck7 object must exist and be stepped once before the
        // commands can find them by name or tag.
        var closeUp = new GameObject("CloseUp") { tag = "Camera" }.AddComponent<CinemachineVirtualCamera>();
        var truck = new GameObject("Truck") { tag = "Truck7" };
        truck.transform.position = new Vector3(12, 0);
        Engine.Step();

        Run(gm, "CAMS");
        // setcamera raises the named camera to priority 2, and resetcameras drops it to 0 and
        // gives the player camera 1.
        Assert.Equal(2, closeUp.Priority);
        Run(gm, "RESET");
        Assert.Equal(0, closeUp.Priority);
        Assert.Equal(1, gm.playerCamera.Priority);

        gm.director._playableDirector.Play(MainScene.Timeline(1));
        Run(gm, "FADE");
        // fadeout loads the fader's fadeOut asset, and breakcutscene pauses the main timeline that
        // was started just before.
        Assert.Same(gm.director.blackFader.fadeOut, gm.director.blackFader.director.playableAsset);
        Assert.Equal(PlayState.Paused, gm.director._playableDirector.state);

        Run(gm, "PLACE");
        // placespeopleplaces moves both characters to the truck's x of 12.
        Assert.Equal(12, gm.delControl.transform.position.x);
        Assert.Equal(12, gm.barretFollow.transform.position.x);
        gm.currentSection = Sections.Section3;
        Run(gm, "RESETY");
        // In Section3, resety puts Del and Barrett at these fixed positions.
        Assert.Equal(new Vector3(-2.585f, 0.9f, 0), gm.delControl.transform.position);
        Assert.Equal(-3.48f, gm.barretFollow.transform.position.x);
    }

    [Fact]
    public void BoxesHideOnlyInCutscenesAndWrapModesDecideTheEnd()
    {
        GameManager gm = Scene(Node("HIDE", "<<hideboxes GameManager>>"), Node("SHOW", "<<unhideboxes GameManager>>"));
        Run(gm, "HIDE");
        Assert.Equal(0, gm.cutsceneCanvasGroup.alpha);
        Run(gm, "SHOW");
        Assert.Equal(1, gm.cutsceneCanvasGroup.alpha);
        // Hiding only works in the starting cutscene state, so after switching to Scavenging the
        // alpha stays 1.
        gm.ChangeGameState(GameState.Scavenging);
        gm.cutsceneCanvasGroup.alpha = 1;
        Run(gm, "HIDE");
        Assert.Equal(1, gm.cutsceneCanvasGroup.alpha);

        PlayableDirector director = gm.director._playableDirector;
        // In Loop mode a 0.5-second timeline is still playing after one second. After switching to
        // None, it pauses within 0.6 seconds.
        gm.director.ChangeWrapModeLoop();
        director.Play(MainScene.Timeline(0.5));
        Engine.Run(1f);
        Assert.Equal(PlayState.Playing, director.state);
        gm.director.ChangeWrapModeNone();
        Engine.Run(0.6f);
        Assert.Equal(PlayState.Paused, director.state);
    }

    [Fact]
    public void DelOnlyNoticesUnsearchedScavengeablesAndSearchesWhileScavenging()
    {
        GameManager gm = Scene();
        var crate = GameObject.Find("Crate").GetComponent<ScavengeableObject>();
        var rock = new GameObject("Rock").AddComponent<Collider2D>();
        GameObject del = gm.delControl.gameObject;

        // A collider with no scavengeable is ignored, and the crate is noticed.
        del.SendMessage("OnTriggerEnter2D", rock);
        Assert.Null(gm.delControl.objectInProximity);
        del.SendMessage("OnTriggerEnter2D", crate.GetComponent<Collider2D>());
        // Outside Scavenging, Interact must not search the crate or change the state.
        Interact(gm);
        Assert.Equal(GameState.Cutscene, gm.currentState);
        Assert.False(crate.hasBeenInteractedWith);

        del.SendMessage("OnTriggerExit2D", crate.GetComponent<Collider2D>());
        Assert.Null(gm.delControl.objectInProximity);
        Assert.Null(GameObject.Find("Button"));
        // A crate already searched is not noticed on entry.
        crate.hasBeenInteractedWith = true;
        del.SendMessage("OnTriggerEnter2D", crate.GetComponent<Collider2D>());
        Assert.Null(gm.delControl.objectInProximity);
    }

    [Fact]
    public void StateSwitchesIgnoreUnknownNamesAndInventoryKeepsPhysics()
    {
        GameManager gm = Scene(Node("ODD", "<<changestate GameManager DANCE>>"));
        // An unknown state name leaves the state at Cutscene.
        Run(gm, "ODD");
        Assert.Equal(GameState.Cutscene, gm.currentState);

        gm.ChangeGameState(GameState.Slideshow);
        gm.ChangeGameState(GameState.Inventory);
        // Inventory reached from Slideshow keeps all rigidbodies unsimulated and the warning panel
        // hidden. Scavenging then hides every canvas group and turns physics back on.
        Assert.All(gm.characterRBs, rb => Assert.False(rb.simulated));
        Assert.False(gm.inventoryManager.panelWarning.activeSelf);
        gm.ChangeGameState(GameState.Scavenging);
        Assert.All(gm.canvasGroups, cg => Assert.Equal(0, cg.alpha));
        Assert.All(gm.characterRBs, rb => Assert.True(rb.simulated));
    }

    [Fact]
    public void AnAlreadyLoadedSectionIsNotLoadedAgain()
    {
        GameManager gm = Scene(Node("GO2", "<<loadsection GameManager 2>>"));
        // Running the load twice must still list Section2 only once next to Game.
        Run(gm, "GO2");
        Run(gm, "GO2");
        Engine.Step();
        Assert.Equal(new[] { "Game", "Section2" }, SceneManager.loadedSceneNames);
    }

    [Fact]
    public void Section5TransitionPlaysOnlyFromSection4AndEndingsLoadTheirScenes()
    {
        GameManager gm = Scene(Node("S5", "<<checkS5 GameManager>>"));
        PlayableDirector director = gm.director._playableDirector;
        gm.currentSection = Sections.Section3;
        // From Section3, checkS5 leaves the director paused. From Section4, it loads the second
        // asset.
        Run(gm, "S5");
        Assert.Equal(PlayState.Paused, director.state);
        gm.currentSection = Sections.Section4;
        Run(gm, "S5");
        Assert.Same(gm.director.assets[1].asset, director.playableAsset);

        // GoodEnding replaces all loaded scenes with its own.
        gm.GoodEnding();
        Engine.Step();
        Assert.Equal(new[] { "GoodEnding" }, SceneManager.loadedSceneNames);
        gm = Scene(Node("DEMO", "<<demoend GameManager>>"));
        // The demo end must set a zero time scale back to 1 as it loads its scene.
        Time.timeScale = 0;
        Run(gm, "DEMO");
        Engine.Step();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { "DEMO END" }, SceneManager.loadedSceneNames);
    }

    [Fact]
    public void SteamRecordsNothingWhileItIsNotRunning()
    {
        GameManager gm = Scene(Node("WIN", "<<achievement ACH_SCAVENGER>>"));
        // Without a running Steam client, the achievement, the perfect count and the stat calls
        // record nothing.
        Run(gm, "WIN");
        gm.steamAchievements.AddPerfect("faith");
        gm.steamAchievements.SetStat("ITEMS", 5);

        SteamUserStats.GetAchievement("ACH_SCAVENGER", out bool achieved);
        Assert.False(achieved);
        Assert.False(SteamUserStats.GetStat("FAITH", out _));
        Assert.False(SteamUserStats.GetStat("ITEMS", out _));
    }

    [Fact]
    public void ZealotTextShowsItsFirstLinesThenItsSecondOnes()
    {
        var zealot = Add<ZealotText>("Zealot");
        zealot.animPlayer = zealot.gameObject.AddComponent<Febucci.UI.TextAnimatorPlayer>();
        zealot.quipCanvas = zealot.gameObject.AddComponent<Animator>();
        zealot.firstInteraction = new[] { "Repent.", null };
        zealot.secondInteraction = new[] { "Again?" };

        // A second call while the first line is showing does not move on.
        zealot.StartDialogue();
        zealot.StartDialogue();
        Assert.Equal("Repent.", zealot.animPlayer.text);
        // After 8.5 seconds the quip has played its disappear animation, and the next call
        // switches to the second lines.
        Engine.Run(8.5f);
        Assert.Equal("Disappear Quip", zealot.quipCanvas.lastPlayed);
        zealot.StartDialogue();
        Assert.Equal("Again?", zealot.animPlayer.text);
    }
}

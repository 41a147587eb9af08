// The start: the host loads the example scene and plays a player's part through it, printing what
// happens. Lines starting with "[log]" are the game's own Debug output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Febucci.UI;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public static class Program
{
    static GameManager gm;
    /// <summary>
    /// Starts at Cutscene, the first GameState value, so the first state printed is the first one
    /// that differs from Cutscene.
    /// </summary>
    static GameState lastState;
    /// <summary>
    /// Last text seen per box, so a line that stays up is printed once.
    /// </summary>
    static readonly Dictionary<TextAnimatorPlayer, string> shown = new Dictionary<TextAnimatorPlayer, string>();

    static void Say(string text) => Console.WriteLine("> " + text);

    /// <summary>Runs frames for that many seconds, printing each change of state and each new line.</summary>
    static void Play(float seconds)
    {
        // Frame count is seconds over frame time, rounded. For example, at 1/60 s a frame,
        // Play(0.5f) runs 30 steps and Play(Engine.frameTime) runs one.
        for (int i = 0; i < Math.Round(seconds / Engine.frameTime); i++)
        {
            Engine.Step();
            if (gm == null) continue;
            if (gm.currentState != lastState) Say("state: " + (lastState = gm.currentState));
            foreach (TextAnimatorPlayer box in new[] { gm.cutscenePlayer, gm.dialogueUI.delQuipPlayer, gm.dialogueUI.barrettQuipPlayer })
            {
                if (shown.TryGetValue(box, out string text) && text == box.text) continue;
                shown[box] = box.text;
                // Empty text is recorded but not printed, so a box that clears and shows the same
                // line again prints it again.
                if (box.text != "") Say($"{box.name}: {gm.dialogueUI.currentSpeakingCharacter}: {box.text}");
            }
        }
    }

    static void Interact()
    {
        // Press and release happen in the same frame. Handlers on the action's started event still
        // run on the press.
        gm.playerInput.actions["Interact"].Press();
        gm.playerInput.actions["Interact"].Release();
    }

    /// <summary>Walks Del to the object, enters its trigger and presses Interact, then plays the minigame.</summary>
    static void Search(string name, Action minigame)
    {
        GameObject obj = GameObject.Find(name);
        // Del walks right until his x reaches or passes the object's x, one frame per loop.
        gm.playerInput.actions["Move"].SetValue(new Vector2(1, 0));
        while (gm.delControl.transform.position.x < obj.transform.position.x) Play(Engine.frameTime);
        gm.playerInput.actions["Move"].SetValue(Vector2.zero);
        // A trigger is entered by sending the message directly, with the object's own collider.
        gm.delControl.gameObject.SendMessage("OnTriggerEnter2D", obj.GetComponent<Collider2D>());
        Say($"Del reaches the {name} at x {gm.delControl.transform.position.x:F2} and presses Interact");
        Interact();
        minigame();
        Play(0.1f);
        Say($"items: chips {gm.chips}, beans {gm.beans}; objects left {gm.objectsToScavenge}");
        gm.delControl.gameObject.SendMessage("OnTriggerExit2D", obj.GetComponent<Collider2D>());
    }

    public static void Main()
    {
        gm = MainScene.Build(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Example.yarn")));
        Say("new game");
        Play(0.5f);
        // Each press completes the current cutscene line until the state leaves Cutscene.
        while (gm.currentState == GameState.Cutscene)
        {
            Interact();
            Play(0.5f);
        }

        Search("Crate", () =>
        {
            Say("mashing Interact");
            while (gm.currentState == GameState.BruisesGame)
            {
                Interact();
                Play(0.1f);
            }
        });
        Search("Shrine", () =>
        {
            Say("answering each prompt");
            while (gm.currentState == GameState.FaithGame)
            {
                // Pressing only while a prompt shows answers every prompt exactly once.
                if (gm.faithGameController.prompt.activeSelf) Interact();
                Play(0.1f);
            }
        });

        Play(3f);
        Say("inventory counts: " + string.Join(", ", gm.inventoryManager.itemCounts.Select(t => t.text)));
        string save = Path.Combine(SaveManager.SAVE_FOLDER, "saveSection0.json");
        Say($"save file {save}: {File.ReadAllText(save)}");

        gm.TogglePause();
        Say($"paused: time scale {Time.timeScale}, pause menu alpha {gm.pauseMenuGroup.alpha}");
        gm.MainMenu();
        Play(5.5f);
        Say("loaded scenes: " + string.Join(", ", SceneManager.loadedSceneNames));
    }
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test runs on a fresh Engine, with an emptied persistent data folder.</summary>
public abstract class GameTest
{
    static readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    static GameTest()
    {
        // SaveManager reads the folder once, so it is set before anything runs.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
    }

    protected GameTest()
    {
        Engine.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        SaveManager.Init();
    }

    protected static string Node(string title, params string[] lines) =>
        $"title: {title}\n---\n{string.Join("\n", lines)}\n===\n";

    /// <summary>The main scene, loaded and started.</summary>
    protected static GameManager Scene(params string[] nodes)
    {
        GameManager gm = MainScene.Build(nodes);
        Engine.Step();
        return gm;
    }

    protected static void Run(GameManager gm, string node)
    {
        gm.dialogueRunner.StartDialogue(node);
        Engine.Step();
    }

    protected static void Interact(GameManager gm)
    {
        gm.playerInput.actions["Interact"].Press();
        gm.playerInput.actions["Interact"].Release();
        Engine.Step();
    }

    /// <summary>Scavenging: Del walks right to the object and enters its trigger.</summary>
    protected static ScavengeableObject WalkTo(GameManager gm, string name)
    {
        gm.ChangeGameState(GameState.Scavenging);
        var obj = GameObject.Find(name).GetComponent<ScavengeableObject>();
        gm.playerInput.actions["Move"].SetValue(new Vector2(1, 0));
        while (gm.delControl.transform.position.x < obj.transform.position.x) Engine.Step();
        gm.playerInput.actions["Move"].SetValue(Vector2.zero);
        gm.delControl.gameObject.SendMessage("OnTriggerEnter2D", obj.GetComponent<Collider2D>());
        return obj;
    }

    protected static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();
}

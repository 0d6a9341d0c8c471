using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the example does: a fresh start, then lines of input, one frame each.
public static class Play
{
    public static void Boot()
    {
        Host.Reset();
        Scenes.Register();
        Host.LoadScene("Boot");
        Run("");
        Run("");
    }

    // From the start through the main menu and the loading screen into the level.
    public static void Level()
    {
        Boot();
        Run("click=New_Game");
        Run("*12");
        Run("click=Start");
        Run("*2");
        Assert.Equal("Level1", Host.ActiveScene);
    }

    public static void Run(string line)
    {
        Program.Run(line);
    }

    public static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    public static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
    }

    public static GameObject Player
    {
        get { return GameObject.FindWithTag("Player"); }
    }

    // The spawned guard whose name starts with the prefab's name.
    public static GameObject Guard(string prefab)
    {
        return System.Array.Find(GameObject.FindGameObjectsWithTag("NPC"), g => g.name == prefab + "(Clone)");
    }
}

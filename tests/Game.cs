using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// Test helper: a fresh scene in the player stand-in, with its own save folder.
static class Game
{
    public static string DataPath;

    public static void Start(string dataPath = null)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "pr-tests", Guid.NewGuid().ToString("N"), "data");
        Environment.SetEnvironmentVariable("PR_DATA_PATH", DataPath);
        Scene.Build();
    }

    public static string Text(string name)
    {
        return Player.Find(name).GetComponent<Text>().text;
    }

    public static bool Shown(string name)
    {
        try
        {
            return Player.Find(name) != null;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }
}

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
        // A new folder per start keeps one test's save out of the next.
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "pr-tests", Guid.NewGuid().ToString("N"), "data");
        Environment.SetEnvironmentVariable("PR_DATA_PATH", DataPath);
        Scene.Build();
    }

    // From the main menu into a challenge, the first weapon offered taken, the first round dealt.
    public static GameData StartChallenge(int seed)
    {
        Start();
        // Seeded after the scene is built, so a given seed replays the same deals.
        UnityEngine.Random.InitState(seed);
        Player.Run(6);
        Player.Click("Interface");
        Player.Run(3);
        Player.Click("Challenge");
        Player.Run(3);
        Player.Click("Weapon0");
        Player.Click("WeaponOK");
        Player.Run(8);
        return MonoSingleton<CardManager>.Instance.gameData;
    }

    public static string Text(string name)
    {
        return Player.Find(name).GetComponent<Text>().text;
    }

    public static bool Shown(string name)
    {
        // A missing name makes Player.Find throw ArgumentException, and that counts as not shown.
        try
        {
            return Player.Find(name) != null;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    // Both sides stand with these scores: the round is settled at once (the AI's pending turn is dropped).
    public static void Settle(GameData data, int down, int up)
    {
        // Stopped first, so the AI cannot change the scores set below.
        GameObject.FindGameObjectWithTag("AI").GetComponent<AI_02>().StopAllCoroutines();
        data.score_down = down;
        data.score_up = up;
        // Neither side wants a card, so RoundChange(false) settles the round.
        data.iswant_player2 = false;
        data.currentPlayer = PlayerEnum.player1;
        MonoSingleton<CardManager>.Instance.RoundChange(false);
    }
}

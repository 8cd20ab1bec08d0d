/*
 * Tests the in-game menu, the return to the main menu, and the endure_limb weapon in a running
 * challenge. Output swaps Console.Out or Console.Error for a StringWriter during an action, so the
 * test sees printed sounds or logged errors. Its finally block restores the writer even when an
 * assertion inside the action throws. ToMyTurn runs frames until player1 holds the turn with the
 * Want button moved in, and MyKings reads the KingActive components in player1's king row.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    // What the game prints (sounds) or logs as errors while the action runs.
    static string Output(Action action, bool errors = false)
    {
        TextWriter old = errors ? Console.Error : Console.Out;
        StringWriter captured = new StringWriter();
        if (errors) Console.SetError(captured); else Console.SetOut(captured);
        try { action(); }
        finally { if (errors) Console.SetError(old); else Console.SetOut(old); }
        return captured.ToString();
    }

    static string Sprite(string name)
    {
        return Player.Find(name).GetComponent<Image>().sprite.name;
    }

    // Runs until the turn panel has come up for the player.
    static void ToMyTurn(GameData data)
    {
        Player.Run(0.5);
        // Waits up to 60 half-second steps (30 s) for player1's turn and for Want to pass x 399.
        // The extra second lets the panel settle.
        for (int i = 0; i < 60 && !(data.currentPlayer == PlayerEnum.player1 && Player.Find("Want").transform.position.x > 399); i++) Player.Run(0.5);
        Player.Run(1);
    }

    static KingActive[] MyKings()
    {
        return Player.Find("KingRoot/Down").GetComponentsInChildren<KingActive>();
    }

    [Fact]
    public void MainMenuMidRoundClearsTheRunAndANewChallengePlays()
    {
        GameData data = Game.StartChallenge(3);
        WeaponData.weaponAdd(data.player1, WeaponEnum.endure_limb);
        // The menu is opened, the round is settled with a win, and MainMenu is clicked while the
        // panel still moves, so the pending restart must be dropped.
        Player.Click("MenuArrow");
        Player.Run(0.1);
        Game.Settle(data, 20, 10); // the round is over, its restart pending
        Player.Click("MainMenu");            // while the panel still slides out
        Player.Run(4);

        // Back on the main menu, the run must be cleared: no gameData, the waiting state, and
        // player2's HP bar at width 100.
        Assert.True(Game.Shown("Challenge"));
        Assert.False(Game.Shown("GameUI"));
        Assert.Null(MonoSingleton<CardManager>.Instance.gameData);
        Assert.Equal(GameStateEnum.waiting, MonoSingleton<GameManager>.Instance.gameState);
        Assert.Equal(100, MonoSingleton<UIManager>.Instance.player2UIActive.hPUIActive.before.sizeDelta.x);

        // A new challenge must start empty: no kings, no cards, a score of 0/21, every weapon slot
        // showing none, and no Endrue button.
        Player.Click("Challenge");
        Player.Run(3);
        Assert.Empty(MyKings());
        Assert.Empty(Player.Find("GameUI").GetComponentsInChildren<PaiActive>());
        Assert.Equal("<color=white>0/21</color>", Game.Text("Player2Root/ScoreText"));
        Assert.All(Player.Find("Player1Root/Weapons").GetComponentsInChildren<Image>(), i => Assert.Equal("none", i.sprite.name));
        Assert.False(Game.Shown("Endrue"));

        Player.Click("Weapon0");
        Player.Click("WeaponOK");
        GameData next = null;
        // the run plays on, and the sleeping limb panel is not called (no errors logged)
        string errors = Output(() =>
        {
            Player.Run(8);
            next = MonoSingleton<CardManager>.Instance.gameData;
            // The new run is expected to give player2 40 HP and player1 two kings. NoPai is
            // clicked only while it is in view, until round_count reaches 1, and no error may be
            // logged.
            Assert.Equal(new[] { 40, 2, 2 }, new[] { next.player2.HP, next.king_count_down, MyKings().Length });
            for (int i = 0; i < 60 && next.round_count == 0; i++)
            {
                if (Player.Find("NoPai").transform.position.x > 399) Player.Click("NoPai");
                Player.Run(0.5);
            }
        }, true);
        Assert.NotSame(data, next);
        Assert.Equal(1, next.round_count);
        Assert.Equal("", errors);
        Player.Click("MenuArrow");
        Player.Run(1);
        Assert.True(Game.Shown("MainMenu"));
    }

    [Fact]
    public void EnduringLimbRerollsMyKingsOnceOnMyTurnOnly()
    {
        GameData data = Game.StartChallenge(3);
        // In client net mode, adding endure_limb shows no Endrue button; it appears only in mode
        // none.
        MonoSingleton<NetManager>.Instance.curNetModeEnum = NetModeEnum.client;
        WeaponData.weaponAdd(data.player1, WeaponEnum.endure_limb);
        Assert.False(Game.Shown("Endrue"));
        MonoSingleton<NetManager>.Instance.curNetModeEnum = NetModeEnum.none;
        WeaponData.weaponAdd(data.player1, WeaponEnum.endure_limb);
        Image limb = Player.Find("Endrue").GetComponent<Image>();

        ToMyTurn(data);
        // Standing passes the turn, so the Endrue click comes on the opponent's turn. It must
        // change no king and leave isEndrueUsed false.
        Player.Click("NoPai");
        KingActive[] kings = MyKings();
        Player.Click("Endrue"); // the opponent's turn
        Player.Run(2);
        Assert.Empty(kings.Except(MyKings()));
        Assert.False(data.isEndrueUsed);

        ToMyTurn(data);
        // On player1's turn the limb is yellow. A click replaces each KingActive on the same
        // objects, each sprite matching its new KInfo.active, and the limb turns red.
        Assert.Equal(Color.yellow, limb.color);
        kings = MyKings();
        Assert.NotEmpty(kings);
        Player.Click("Endrue");
        Player.Run(3);
        KingActive[] rerolled = MyKings();
        Assert.Equal(kings.Select(k => k.gameObject), rerolled.Select(k => k.gameObject));
        Assert.Empty(kings.Intersect(rerolled));
        Assert.All(rerolled, k => Assert.Equal(k.KInfo.active, k.GetComponent<Image>().sprite.name));
        Assert.True(data.isEndrueUsed);
        Assert.Equal(Color.red, limb.color);

        // On the next turn the limb stays red, and a second click changes nothing.
        Player.Click("NoPai");
        ToMyTurn(data);
        Assert.Equal(Color.red, limb.color);
        kings = MyKings();
        Player.Click("Endrue");
        Player.Run(3);
        Assert.Empty(kings.Except(MyKings()));
    }

    [Fact]
    public void TheMenuSlidesAndItsSwitchesMuteAndStopTheGlitch()
    {
        Game.StartChallenge(3);
        // Opening the menu is expected to print only the click sound.
        Assert.Equal("sound: click", Output(() => Player.Click("MenuArrow")).Trim());
        Assert.True(Game.Shown("MenuMask"));
        Player.Run(0.1);
        // A MenuMask click while the panel slides is ignored, and the panel ends at local x 200.
        Player.Click("MenuMask"); // while it moves: nothing
        Player.Run(1);
        Assert.Equal(200, Player.Find("MenuPanel").transform.localPosition.x, 0);

        // Sound toggles mute. With voice_g, PlayAudio prints nothing; with voice_k, it prints the
        // click again.
        Player.Click("Sound");
        Assert.Equal("voice_g", Sprite("Sound"));
        Assert.Equal("", Output(() => MonoSingleton<AudioManager>.Instance.PlayAudio(0)));
        Player.Click("Sound");
        Assert.Equal("voice_k", Sprite("Sound"));
        Assert.Equal("sound: click", Output(() => MonoSingleton<AudioManager>.Instance.PlayAudio(0)).Trim());

        GlitchEffect glitch = MonoSingleton<MainCameraActive>.Instance.GetComponent<GlitchEffect>();
        // glitches runs up to 600 frames of 0.02 s (12 s) and reports whether the GlitchEffect was
        // ever enabled. With Effect off (effect_g) it never is.
        Func<bool> glitches = () => Enumerable.Range(0, 600).Any(i => { Player.Run(0.02); return glitch.enabled; });
        Player.Click("Effect");
        Assert.Equal("effect_g", Sprite("Effect"));
        Assert.False(glitches());
        Player.Click("Effect");
        Assert.Equal("effect_k", Sprite("Effect"));
        Assert.True(glitches());

        // Once the panel is still, MenuMask closes the menu, leaving only MenuArrow shown.
        Player.Click("MenuMask");
        Player.Run(1);
        Assert.False(Game.Shown("MenuPanel"));
        Assert.False(Game.Shown("MenuMask"));
        Assert.True(Game.Shown("MenuArrow"));
    }
}

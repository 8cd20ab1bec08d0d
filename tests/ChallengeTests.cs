using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ChallengeTests
{
    /// <summary>
    /// Reads the digits right after label in text: with label "击败敌人：" and text holding "击败敌人：1", it
    /// gives 1. With no match, Groups[1].Value is empty and int.Parse throws FormatException, which
    /// fails the test.
    /// </summary>
    static int Number(string text, string label)
    {
        return int.Parse(Regex.Match(text, label + @"(\d+)").Groups[1].Value);
    }

    [Fact]
    public void StandingEveryTurnEndsInTheDefeatStatisticsThatTheSaveKeeps()
    {
        // Clicking NoPai once a second stands on every turn. The cap of 1000 tries keeps a stuck
        // game from hanging the test, and the loop stops once StatisticsRoot can be found.
        GameData data = Game.StartChallenge(4);
        for (int i = 0; i < 1000 && !Game.Shown("StatisticsRoot"); i++)
        {
            Player.Click("NoPai");
            Player.Run(1);
        }
        Player.Run(2.2); // the screen's error effect is over after two seconds
        // A colorDrift of 0 on the Main Camera's GlitchEffect shows that the effect has settled.
        Assert.Equal(0f, Player.Find("Main Camera").GetComponent<GlitchEffect>().colorDrift);
        // Standing goes on until the Statistics button itself is active and can be found.
        for (int i = 0; i < 1000 && !Game.Shown("Statistics"); i++)
        {
            Player.Click("NoPai");
            Player.Run(1);
        }
        // Running 15 more seconds lets the statistics screen settle before InterText and the save
        // are read.
        Player.Run(15);
        string text = Game.Text("InterText");
        // The save is read back through SourceManager, so the checks cover what was written and
        // not only the in-memory GameData.
        SaveData save = MonoSingleton<SourceManager>.Instance.LoadSaveData();
        Assert.Equal(1, data.defeateEnemyCount);
        Assert.Equal(data.defeateEnemyCount, Number(text, "击败敌人："));
        Assert.Equal(data.plaeyrDemage, Number(text, "造成伤害："));
        // Expected experience is one defeated enemy, plus 5, plus the damage in whole hundreds,
        // all times 10. With 1 kill and 250 damage that is (1 + 5 + 2) * 10 = 80.
        Assert.Equal((data.defeateEnemyCount + 5 + data.plaeyrDemage / 100) * 10, save.jinyan);
        Assert.Equal(save.jinyan, Number(text, "获得经验："));
        Assert.Equal(save.lv, Number(text, "当前等级："));

        // Clicking Statistics is expected to return to the main menu, with GameUI gone and
        // CardManager's gameData cleared.
        Player.Click("Statistics");
        Player.Run(6);
        Assert.True(Game.Shown("Challenge"));
        Assert.False(Game.Shown("GameUI"));
        Assert.Null(MonoSingleton<CardManager>.Instance.gameData);
        Assert.Equal(3, save.weapons.Length);
    }

    // The turn buttons' own scripts on a button of their own: flipped to its back at the start, face up when the
    // turn starts, also when a flip back is cut short, and then a click plays the turn.
    [Theory]
    [InlineData(typeof(TurnOverActive), "Can")]
    [InlineData(typeof(WantPaiActive), "Want")]
    public void ATurnButtonComesFaceUpOnTheTurnAndThenPlaysIt(System.Type script, string face)
    {
        // The AI's coroutines are stopped so the AI cannot take the turn that the button is meant
        // to play.
        GameData data = Game.StartChallenge(3);
        GameObject.FindGameObjectWithTag("AI").GetComponent<AI_02>().StopAllCoroutines();
        // Player2 is marked as still wanting cards, so playing the turn is expected to pass it to
        // player2.
        data.iswant_player2 = true;
        // The Image and Button go on a child named by the face from the theory row, and the script
        // goes on its parent, TurnButton.
        GameObject button = new GameObject(face);
        button.transform.SetParent(new GameObject("TurnButton").transform, false);
        button.AddComponent<UnityEngine.UI.Image>();
        button.AddComponent<UnityEngine.UI.Button>();
        Component turn = button.transform.parent.gameObject.AddComponent(script);
        Player.Run(1);
        // TurnStart, then TurnEnd after 0.1 s, then TurnStart again after only 0.04 s cuts the
        // flip back short. A second later the button must still be face up, with an x rotation of
        // 0.
        script.GetMethod("TurnStart").Invoke(turn, null);
        Player.Run(0.1);
        script.GetMethod("TurnEnd").Invoke(turn, null);
        Player.Run(0.04);
        script.GetMethod("TurnStart").Invoke(turn, null);
        Player.Run(1);

        Assert.Equal(0f, button.transform.rotation.eulerAngles.x);
        // onClick is invoked directly, skipping the Player pointer path.
        button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Equal(PlayerEnum.player2, data.currentPlayer);
    }

    /// <summary>
    /// Each row gives player1's score, player2's score, the panel expected and who loses HP. 25
    /// against 23 both pass 21 and tie; 22 against 5 loses for player1; 21 against 20 wins; an
    /// equal 17 ties with no damage.
    /// </summary>
    [Theory]
    [InlineData(25, 23, "Over_Tie", false, false)]
    [InlineData(18, 22, "Over_Victory", false, true)]
    [InlineData(22, 5, "Over_Defeate", true, false)]
    [InlineData(17, 17, "Over_Tie", false, false)]
    [InlineData(15, 19, "Over_Defeate", true, false)]
    [InlineData(21, 20, "Over_Victory", false, true)]
    public void BustLosesBothBustTiesElseTheHigherWins(int down, int up, string shown, bool player1Hurt, bool player2Hurt)
    {
        GameData data = Game.StartChallenge(3);
        int hp1 = data.player1.HP, hp2 = data.player2.HP;
        // The damage each side would take is read before settling, so the expected HP comes from
        // the same GetHpDown the game uses.
        int down1 = data.GetHpDown(PlayerEnum.player1), down2 = data.GetHpDown(PlayerEnum.player2);

        Game.Settle(data, down, up);

        Assert.True(Game.Shown(shown));
        Assert.Equal(player1Hurt ? hp1 - down1 : hp1, data.player1.HP);
        Assert.Equal(player2Hurt ? hp2 - down2 : hp2, data.player2.HP);
    }

    /// <summary>
    /// With player2 to move, seven cards on player1's side end the round. Then, with player1 to
    /// move, 5 + 6 = 11 cards on the table end it too, and the unchanged surplusPais count shows
    /// that no card was dealt.
    /// </summary>
    [Fact]
    public void TheRoundEndsAtSevenCardsOnASideOrElevenOnTheTable()
    {
        GameData data = Game.StartChallenge(3);
        GameObject.FindGameObjectWithTag("AI").GetComponent<AI_02>().StopAllCoroutines();
        data.currentPlayer = PlayerEnum.player2;
        data.pai_count_down = 7;
        MonoSingleton<CardManager>.Instance.RoundChange(true);
        Assert.True(data.isDealing);

        // isDealing is reset by hand so the second case is checked on its own.
        data.isDealing = false;
        data.currentPlayer = PlayerEnum.player1;
        data.pai_count_down = 5;
        data.pai_count_up = 6;
        int left = data.surplusPais.Count;
        MonoSingleton<CardManager>.Instance.RoundChange(true);
        Assert.True(data.isDealing);
        Assert.Equal(left, data.surplusPais.Count);
    }

    [Fact]
    public void FlameTearSavesItsOwnerOnceWithOneHp()
    {
        // Player1 busts at 25 with only 5 HP. flame_tear is expected to leave it at 1 HP, be used
        // up, and keep the run going without the Statistics screen.
        GameData data = Game.StartChallenge(3);
        WeaponData.weaponAdd(data.player1, WeaponEnum.flame_tear);
        data.player1.HP = 5;

        Game.Settle(data, 25, 10);
        Player.Run(4);

        Assert.Equal(1, data.player1.HP);
        Assert.DoesNotContain(WeaponEnum.flame_tear, data.player1.weapons);
        Assert.False(Game.Shown("Statistics"));
    }

    [Fact]
    public void AfterTheFourthOpponentTheEventOffersWeaponsNotOwned()
    {
        GameData data = Game.StartChallenge(3);
        // num 3 makes this win the fourth opponent beaten, and player2 at 1 HP is meant to fall to
        // the 20 to 10 win.
        MonoSingleton<GameManager>.Instance.num = 3;
        data.player2.HP = 1;

        Game.Settle(data, 20, 10);
        Player.Run(3);
        Player.Click("Event0");
        Player.Click("EventOK");
        Player.Run(1);

        // Reads the sprite names of the three offered weapons. They must all differ, none may be
        // the "none" sprite, and none may match an owned weapon's enum name.
        string[] offered = Enumerable.Range(0, 3).Select(i => Player.Find("Weapon" + i + "/WeaponImage").GetComponent<UnityEngine.UI.Image>().sprite.name).ToArray();
        Assert.Equal(3, offered.Distinct().Count());
        Assert.DoesNotContain("none", offered);
        Assert.Empty(offered.Intersect(data.player1.weapons.Select(w => w.ToString())));

        Player.Click("Weapon2");
        Player.Click("WeaponOK");
        Player.Run(6);
        Assert.Contains(offered[2], data.player1.weapons.Select(w => w.ToString()));
        // After Weapon2 is taken, the next opponent's head is expected to be npc_05.
        Assert.Equal("npc_05", data.player2.head_name);
    }

    [Fact]
    public void BeatingTheLastOpponentClearsTheGameAndALevelRiseUnlocksAWeapon()
    {
        GameData data = Game.StartChallenge(3);
        // jinyan starts at 95 so that this win's experience raises lv to 2, and num 9 makes this
        // the last opponent.
        MonoSingleton<GameManager>.Instance.saveData.jinyan = 95;
        MonoSingleton<GameManager>.Instance.num = 9;
        data.player2.HP = 1;

        Game.Settle(data, 20, 10);
        Player.Run(12);

        SaveData save = MonoSingleton<SourceManager>.Instance.LoadSaveData();
        Assert.True(save.isClear);
        // Experience on clearing is 95 plus (1 kill + damage in hundreds) times 10, with no +5 as
        // in the defeat test. With 40 damage that is 95 + 10 = 105.
        Assert.Equal(95 + (1 + data.plaeyrDemage / 100) * 10, save.jinyan);
        Assert.Equal(2, save.lv);
        // The level rise adds a fourth weapon, which is named in the InterText message.
        Assert.Equal(4, save.weapons.Length);
        Assert.Contains("新武器：" + WeaponData.GetWeaponString(save.weapons[3]), Game.Text("InterText"));
    }
}

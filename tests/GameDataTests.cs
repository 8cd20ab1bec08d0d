/*
 * Unit tests for GameData's score and round bookkeeping, built without a scene. Player makes a
 * PlayerInfo whose only varying values are the side, atk and def, and Dealt gives each side one
 * opening card. Each test then calls one GameData method and checks the fields it keeps in step
 * against worked totals: draws, swaps, recalls, round resets and damage. KingBaseDataTests checks
 * that KingBaseData's index, name and component class agree for all ten kings.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameDataTests
{
    static PlayerInfo Player(PlayerEnum p, int atk = 20, int def = 0)
    {
        return new PlayerInfo(p, "n", "h", 50, atk, def, 100, new List<int> { 0 }, new List<WeaponEnum>(), new List<BuffEnum>());
    }

    // deals the first cards the way CardManager.PopDownPai does
    static GameData Dealt(int down, int up)
    {
        // Removing both opening cards keeps the pool consistent. The later expected pool {1, 4, 6,
        // 8, 10, 11} lacks 5 and 7 from here and 3, 9 and 2 from the draws.
        GameData data = new GameData(Player(PlayerEnum.player1), Player(PlayerEnum.player2));
        data.surplusPais.Remove(down);
        data.surplusPais.Remove(up);
        data.score_down += down;
        data.score_down_zero = down;
        data.score_up += up;
        data.score_up_zero = up;
        return data;
    }

    [Fact]
    public void DrawKeepsScoreNokingAndLastInStep()
    {
        GameData data = Dealt(5, 7);
        Assert.Equal(0, data.score_up_noking);
        Assert.Equal(5, data.score_down_last_score);
        Assert.Equal(0, data.score_down_last);

        // Player1 holds 5 and draws 3, giving a score of 8, a noking of 3 with the opening card
        // left out, a last_score of 3 (the newest card) and a last of 5 (the total before it).
        // Player2 holds 7 and draws 9 then 2, giving 18, 11, 2 and 16.
        data.FreshScore(3, PlayerEnum.player1);
        data.FreshScore(9, PlayerEnum.player2);
        data.FreshScore(2, PlayerEnum.player2);

        Assert.Equal(new[] { 8, 3, 3, 5 }, new[] { data.score_down, data.score_down_noking, data.score_down_last_score, data.score_down_last });
        Assert.Equal(new[] { 18, 11, 2, 16 }, new[] { data.score_up, data.score_up_noking, data.score_up_last_score, data.score_up_last });
        Assert.Equal(new List<int> { 1, 4, 6, 8, 10, 11 }, data.surplusPais);
    }

    [Fact]
    public void SwapExchangesNewestCards()
    {
        GameData data = Dealt(5, 7);
        data.FreshScore(3, PlayerEnum.player1);
        data.FreshScore(9, PlayerEnum.player2);

        // The newest cards trade places, 3 against 9. Player1's score becomes 8 - 3 + 9 = 14 and
        // player2's 16 - 9 + 3 = 10, and each side's noking and last_score become the card it
        // received.
        data.ChangeLastScore();

        Assert.Equal(new[] { 14, 9, 9 }, new[] { data.score_down, data.score_down_noking, data.score_down_last_score });
        Assert.Equal(new[] { 10, 3, 3 }, new[] { data.score_up, data.score_up_noking, data.score_up_last_score });
    }

    [Fact]
    public void RecallGivesBackNewestCard()
    {
        GameData data = Dealt(5, 7);
        data.FreshScore(3, PlayerEnum.player2);
        data.FreshScore(4, PlayerEnum.player2);
        data.pai_count_up = 3;

        // Player2 holds 7, 3 and 4, a score of 14. Taking back the 4 leaves 10, a noking of 3, a
        // newest card of 3 and an earlier total of 7. pai_count_up is expected to stay at the 3
        // set by hand.
        data.DelLastScore(3, 4, PlayerEnum.player2);

        Assert.Equal(new[] { 10, 3, 3, 7 }, new[] { data.score_up, data.score_up_noking, data.score_up_last_score, data.score_up_last });
        Assert.Equal(3, data.pai_count_up);
    }

    [Fact]
    public void RoundResetKeepsKingsAndTalliesOpponentResetDropsItsKings()
    {
        GameData data = Dealt(5, 7);
        data.FreshScore(3, PlayerEnum.player1);
        data.pai_count_down = 2;
        data.pai_count_up = 1;
        data.king_count_down = 2;
        data.king_count_up = 3;
        data.max_score_pai = 17;
        data.isDealing = true;
        data.iswant_player1 = false;
        data.turn_count = 6;
        data.round_count = 2;
        data.playerGetKings = 4;
        data.plaeyrDemage = 30;

        // The reset is expected to refill surplusPais with 1..11, zero the round's scores and
        // counts, restore max_score_pai to 21, clear isDealing and set both iswant flags. It keeps
        // the king counts, round_count, playerGetKings and plaeyrDemage.
        data.RoundDoneInit();

        Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 }, data.surplusPais);
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0 }, new[] { data.score_down, data.score_up, data.score_down_noking, data.score_down_last_score, data.pai_count_down, data.pai_count_up, data.turn_count });
        Assert.Equal(21, data.max_score_pai);
        Assert.False(data.isDealing);
        Assert.True(data.iswant_player1 && data.iswant_player2);
        Assert.Equal(new[] { 2, 3, 2, 4, 30 }, new[] { data.king_count_down, data.king_count_up, data.round_count, data.playerGetKings, data.plaeyrDemage });

        // ReRoundInit then zeroes only player2's king count, while king_count_down stays at 2.
        data.ReRoundInit();

        Assert.Equal(new[] { 2, 0 }, new[] { data.king_count_down, data.king_count_up });
    }

    [Fact]
    public void HpDownCountsItemsAndBuffsNotBelowZero()
    {
        GameData data = new GameData(Player(PlayerEnum.player1, 30, 5), Player(PlayerEnum.player2, 10, 5));
        data.player1.atk_item = 10;
        data.player1.buffs.Add(BuffEnum.atk);
        data.player2.def_item = 10;
        data.player2.buffs.Add(BuffEnum.def);
        data.player1.buffs.Add(BuffEnum.red_def);

        // Player2 takes atk 30 + item 10 + atk buff 20 = 60, less def 5 + item 10 + def buff 20 =
        // 35, which gives 25. For player1 the expected damage is 0, not a negative value.
        Assert.Equal(30 + 10 + 20 - (5 + 10 + 20), data.GetHpDown(PlayerEnum.player2));
        Assert.Equal(0, data.GetHpDown(PlayerEnum.player1));
    }
}

public class KingBaseDataTests
{
    [Fact]
    public void IndexClassAndNameAgree()
    {
        // For each of the ten indexes, AddActive adds a component whose class is the name plus
        // "Active". It must be the KingActive that the object returns, its KInfo.active must hold
        // the name, and StringToInt must map the name back to the index. Each object is destroyed
        // before the next.
        string[] names = KingBaseData.GetData();
        Assert.Equal(10, KingBaseData.GetCount());
        Assert.Equal(new[] { "Def", "Add", "Fault", "Recall", "N17", "NTS", "Reverse", "Atk", "Clean", "Two" }, names);
        for (int i = 0; i < names.Length; i++)
        {
            GameObject king = new GameObject("king");
            KingActive active = KingBaseData.AddActive(i, king);
            Assert.Equal(names[i] + "Active", active.GetType().Name);
            Assert.Same(active, king.GetComponent<KingActive>());
            Assert.Equal(names[i], active.KInfo.active);
            Assert.Equal(i, KingBaseData.StringToInt(names[i]));
            Object.Destroy(king);
        }
    }
}

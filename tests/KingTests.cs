/*
 * Drives king cards through the running game. Give deals a chosen king to a side through
 * CardManager.AddKing and renames it so Player.Find can reach it. Drag plays a king for player1
 * with press, move and release, and AiPlays plays one for player2 through AutoPop. Begin stops the
 * AI's coroutines and gives player1 the turn, so that only the kings played change the round.
 * Indexes given to Give follow KingBaseData.GetData(): 0 Def, 1 Add, 2 Fault, 3 Recall, 4 N17, 5
 * NTS, 6 Reverse, 7 Atk, 8 Clean, 9 Two.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class KingTests
{
    const PlayerEnum Me = PlayerEnum.player1, Ai = PlayerEnum.player2;

    // A challenge on the player's turn, the AI's pending turn dropped so that only kings change the round.
    static GameData Begin()
    {
        GameData data = Game.StartChallenge(3);
        GameObject.FindGameObjectWithTag("AI").GetComponent<AI_02>().StopAllCoroutines();
        data.currentPlayer = Me;
        return data;
    }

    // The side is dealt that king by the game's own AddKing; it is named after the king to be found.
    static string Give(int index, PlayerEnum side)
    {
        GameData data = MonoSingleton<CardManager>.Instance.gameData;
        (side == Me ? data.player1 : data.player2).kings = new List<int> { index };
        MonoSingleton<CardManager>.Instance.AddKing(side);
        // The king just added is taken as the last KingActive of that side under KingRoot.
        KingActive king = Player.Find("KingRoot").GetComponentsInChildren<KingActive>().Last(k => k.KInfo.player == side);
        king.name = KingBaseData.GetData()[index];
        Player.Run(0.1);
        return king.name;
    }

    static void Drag(string king, float y = 0)
    {
        // Moving to (0, y) marks the pointer as moved, so Release sends only pointer up and no
        // click. A y below 0, such as -20, drops the king below the table.
        Player.Press(king);
        Player.Move(0, y);
        Player.Release();
        Player.Run(1);
    }

    static void AiPlays(string king)
    {
        // Plays the king for its side without pointer events, then gives three seconds for it to
        // take effect.
        Player.Find(king).GetComponent<KingActive>().AutoPop(null);
        Player.Run(3);
    }

    static string Sprite(string name)
    {
        return Player.Find(name).GetComponent<Image>().sprite.name;
    }

    static bool InRow(string king, string row)
    {
        // A king's row is the name of its slot's parent: Down for player1's hand, Up for
        // player2's.
        return Player.Find(king).transform.parent.parent.name == row;
    }

    static void AtItsSlot(string name)
    {
        Transform t = Player.Find(name).transform;
        // A card counts as in place when it is within 0.01 of its slot's position.
        Assert.True(Vector3.Distance(t.position, t.parent.position) < 0.01f, name + " is not at its slot");
    }

    [Fact]
    public void AKingDraggedOntoTheTableChangesTheRound()
    {
        GameData data = Game.StartChallenge(3);
        Assert.Equal(Me, data.currentPlayer);
        // Before any king is played, the first king and the first card already sit at their slots.
        AtItsSlot("Down/Slot1/king(Clone)");
        AtItsSlot("PaiDown/Pai1/" + Player.Find("PaiDown/Pai1").GetComponentInChildren<PaiActive>().name);
        Give(4, Me);
        int kings = data.king_count_down;

        Drag("N17");

        // N17 lowers the limit to 17 on both score texts, and the played king leaves the hand,
        // taking one off king_count_down.
        Assert.Equal(17, data.max_score_pai);
        Assert.EndsWith("/17</color>", Game.Text("Player1Root/ScoreText"));
        Assert.EndsWith("/17</color>", Game.Text("Player2Root/ScoreText"));
        Assert.False(Game.Shown("N17"));
        Assert.Equal(kings - 1, data.king_count_down);
    }

    [Fact]
    public void EachKingDoesWhatItsCardSaysAndTheRoundEndsTheBuffs()
    {
        GameData data = Begin();
        // Damage is recorded first. Def is expected to cut player1's by 20, not below 0, and Atk
        // to raise player2's by 20, with both buffs shown in order.
        int hurt = data.GetHpDown(Me), hurts = data.GetHpDown(Ai);
        Drag(Give(0, Me));
        Drag(Give(7, Me));
        Assert.Equal(new[] { BuffEnum.def, BuffEnum.atk }, data.player1.buffs.ToArray());
        Assert.Equal(System.Math.Max(0, hurt - 20), data.GetHpDown(Me));
        Assert.Equal(hurts + 20, data.GetHpDown(Ai));
        Assert.Equal("def_buff", Sprite("Player1Root/Buffs/BuffSlot0"));
        Assert.Equal("atk_buff", Sprite("Player1Root/Buffs/BuffSlot1"));

        // Add played by each side deals each one more card, so both counts rise by one and the
        // pool loses two.
        int up = data.pai_count_up, down = data.pai_count_down, left = data.surplusPais.Count;
        Drag(Give(1, Me));
        AiPlays(Give(1, Ai));
        Assert.Equal(up + 1, data.pai_count_up);
        Assert.Equal(down + 1, data.pai_count_down);
        Assert.Equal(left - 2, data.surplusPais.Count);

        int last = data.score_down_last_score, score = data.score_down;
        // Recall takes player1's newest card back into the pool.
        Drag(Give(3, Me));
        Assert.Equal(score - last, data.score_down);
        Assert.Contains(last, data.surplusPais);

        // Two is expected to give player1 a card of 2, which becomes its newest card.
        Drag(Give(9, Me));
        Assert.Equal(score - last + 2, data.score_down);

        int theirs = data.score_up_last_score, upScore = data.score_up;
        // Reverse swaps the newest cards, so player2 receives that 2. Player1's score gains
        // player2's newest card, whose object moves into player1's row and is in place after two
        // more seconds.
        Drag(Give(6, Me));
        Assert.Equal(score - last + theirs, data.score_down);
        Assert.Equal(upScore - theirs + 2, data.score_up);
        Assert.True(Game.Shown("PaiDown/Pai" + data.pai_count_down + "/pai_" + theirs + "(Clone)"));
        Player.Run(2);
        AtItsSlot("PaiDown/Pai" + data.pai_count_down + "/pai_" + theirs + "(Clone)");

        // The AI's NTS shows its face after 0.3 s, and after 3 more seconds the limit is 27.
        string nts = Give(5, Ai);
        Player.Find(nts).GetComponent<KingActive>().AutoPop(null);
        Player.Run(0.3);
        Assert.Equal("NTS", Sprite(nts));
        Player.Run(3);
        Assert.Equal(27, data.max_score_pai);
        Assert.EndsWith("/27</color>", Game.Text("Player1Root/ScoreText"));

        Drag(Give(2, Me));
        Assert.Equal(new[] { BuffEnum.fault }, data.player2.buffs.ToArray());
        Assert.Equal("fault_buff", Sprite("Player2Root/Buffs/BuffSlot0"));

        // With player2 no longer wanting cards, NoPai ends the round. red_def stays on player1
        // while player2's fault is cleared.
        data.player1.buffs.Add(BuffEnum.red_def);
        data.iswant_player2 = false;
        Player.Click("NoPai");
        Assert.Equal(new[] { BuffEnum.red_def }, data.player1.buffs.ToArray());
        Assert.Empty(data.player2.buffs);
    }

    [Fact]
    public void TheAiPlaysN17OnlyOnceItsFaultIsDone()
    {
        GameData data = Begin();
        string fault = Give(2, Ai), n17 = Give(4, Ai);
        data.score_down = 20;
        // With score_down at 20 and a first card of 3, the AI is expected to play Fault first
        // while N17 stays face down. It plays N17 once the fault is done, leaving player1 with a
        // fault buff and the limit at 17.
        data.score_down_zero = 3; // the AI sees 17: one more card would pass 17, not 21
        data.iswant_player2 = true;
        MonoSingleton<CardManager>.Instance.RoundChange(false);
        Player.Run(1.2);
        Assert.Equal("Fault", Sprite(fault));
        Assert.Equal("king_back", Sprite(n17));

        Player.Run(3);
        Assert.Equal(new[] { BuffEnum.fault }, data.player1.buffs.ToArray());
        Assert.Equal(17, data.max_score_pai);
    }

    [Fact]
    public void AFaultOutOfTurnBelowTheTableOrSettlingSendsTheKingBackAndAHeldKingShowsLarge()
    {
        GameData data = Begin();
        AiPlays(Give(7, Ai));
        AiPlays(Give(2, Ai));
        // The AI's Atk then Fault give player1 a fault. Player1's Def then only shows the fault
        // message, and Clean clears every buff on both sides.
        Assert.Equal(new[] { BuffEnum.fault }, data.player1.buffs.ToArray());
        string def = Give(0, Me);
        Drag(def);
        Assert.Equal(">发生故障！", Game.Text("MessageDown/Text"));
        Drag(Give(8, Me));
        Assert.Empty(data.player1.buffs);
        Assert.Empty(data.player2.buffs);

        // Def is dragged out of turn, dropped below the table, and dragged while isDealing. Each
        // time it is expected to return to the Down row and give no buff.
        data.currentPlayer = Ai;
        Drag(def);
        data.currentPlayer = Me;
        Drag(def, -20);
        data.isDealing = true;
        Drag(def);
        data.isDealing = false;
        Assert.True(InRow(def, "Down"));
        Assert.Empty(data.player1.buffs);

        // Holding Def for 1.2 s shows it large in KingIntroduceRoot, and clicking KingIntroduce
        // closes it. A normal drag then gives the def buff.
        Player.Press(def);
        Player.Run(1.2);
        Assert.Equal("Def", Sprite("KingIntroduceRoot/King"));
        Player.Release();
        Player.Click("KingIntroduce");
        Assert.False(Game.Shown("KingIntroduceRoot/King"));
        Drag(def);
        Assert.Equal(new[] { BuffEnum.def }, data.player1.buffs.ToArray());

        // After player1's Fault, the AI's Def is expected to go back to the Up row, and the AI's
        // Clean clears both sides.
        Drag(Give(2, Me));
        AiPlays(Give(0, Ai));
        Assert.True(InRow("Def", "Up"));
        AiPlays(Give(8, Ai));
        Assert.Empty(data.player1.buffs);
        Assert.Empty(data.player2.buffs);
    }
}

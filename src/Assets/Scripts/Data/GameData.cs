/*
 * Holds the state of one match, with player1 on the lower side (down) and player2 on the upper
 * side. RoundDoneInit refills surplusPais with one each of 1 to 11. FreshScore removes a drawn
 * value from that list and adds it to the drawer's total and last card. ChangeLastScore and
 * DelLastScore rewrite totals and last cards for swaps and take-backs. The derived properties
 * split each total into the first card, the last card and the rest. The constructor zeroes the
 * king counts and statistics once, then calls RoundDoneInit; ReRoundInit repeats RoundDoneInit and
 * also clears the upper king count.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 一场对局的数据 player1为下方(down) player2为上方(up)
/// </summary>
public class GameData
{
    public PlayerInfo player1;
    public PlayerInfo player2;

    //牌库中剩余的牌 1~11各一张
    public List<int> surplusPais;

    //总分
    public int score_down;
    public int score_up;
    //第一张牌(底牌)
    public int score_down_zero;
    public int score_up_zero;

    //手牌数量
    public int pai_count_down;
    public int pai_count_up;
    //王的数量
    public int king_count_down;
    public int king_count_up;

    public int max_score_pai;
    public PlayerEnum currentPlayer;
    public int turn_count;
    public int round_count;
    public bool isDealing;
    public bool iswant_player1;
    public bool iswant_player2;
    public bool isEndrueUsed;

    //统计
    public int playerGetKings;
    public int defeateEnemyCount;
    public int plaeyrDemage;

    //最后一张牌 0表示除底牌外还未抽牌
    private int lastPai_down;
    private int lastPai_up;

    public GameData(PlayerInfo player1, PlayerInfo player2)
    {
        this.player1 = player1;
        this.player2 = player2;
        // King counts, the endure flag and the statistics are set only here and not in
        // RoundDoneInit, so they carry over from round to round.
        currentPlayer = PlayerEnum.player1;
        king_count_down = 0;
        king_count_up = 0;
        round_count = 0;
        isEndrueUsed = false;
        playerGetKings = 0;
        defeateEnemyCount = 0;
        plaeyrDemage = 0;
        RoundDoneInit();
    }

    //不计底牌的分数(对方可见的分数)
    public int score_down_noking
    {
        // Example: with a first card of 5 and a total of 16, this gives 11.
        get { return score_down - score_down_zero; }
    }

    public int score_up_noking
    {
        get { return score_up - score_up_zero; }
    }

    //最后一张牌的分数
    public int score_down_last_score
    {
        // lastPai stays 0 until FreshScore runs for that side, so the first card counts as the
        // last. With a first card of 5 and no draw this gives 5; after drawing 8 it gives 8.
        get { return lastPai_down != 0 ? lastPai_down : score_down_zero; }
    }

    public int score_up_last_score
    {
        get { return lastPai_up != 0 ? lastPai_up : score_up_zero; }
    }

    //最后一张牌之前的分数
    public int score_down_last
    {
        // With cards 5, 3 and 8, score_down is 16 and this gives 16 − 8 = 8.
        get { return score_down - score_down_last_score; }
    }

    public int score_up_last
    {
        get { return score_up - score_up_last_score; }
    }

    public int Atk
    {
        get { return player1.atk; }
    }

    //抽到一张牌
    public void FreshScore(int num, PlayerEnum player)
    {
        // List.Remove takes out only the first match; a value that is already gone leaves the list
        // unchanged, but it is still added to the score.
        surplusPais.Remove(num);
        if (player == PlayerEnum.player1)
        {
            score_down += num;
            lastPai_down = num;
        }
        else
        {
            score_up += num;
            lastPai_up = num;
        }
    }

    //交换双方最后一张牌
    public void ChangeLastScore()
    {
        // Example: the lower side has total 16 with last card 8, the upper side total 10 with last
        // card 4. Afterwards the lower total is 16 + 4 − 8 = 12, the upper total is 10 + 8 − 4 =
        // 14, and the two last cards are swapped. surplusPais is not touched, because both cards
        // stay out of the deck.
        int down = score_down_last_score;
        int up = score_up_last_score;
        score_down += up - down;
        score_up += down - up;
        lastPai_down = up;
        lastPai_up = down;
    }

    //退回最后一张牌 newLast为退回后的最后一张牌
    public void DelLastScore(int newLast, int removed, PlayerEnum player)
    {
        // The caller supplies both the value taken away and the card that becomes the new last.
        // The removed value is not put back into surplusPais here.
        if (player == PlayerEnum.player1)
        {
            score_down -= removed;
            lastPai_down = newLast;
        }
        else
        {
            score_up -= removed;
            lastPai_up = newLast;
        }
    }

    //该玩家输掉一局时损失的血量
    public int GetHpDown(PlayerEnum player)
    {
        PlayerInfo self = player == PlayerEnum.player1 ? player1 : player2;
        PlayerInfo other = player == PlayerEnum.player1 ? player2 : player1;
        // The attacker's total is base atk plus atk_item plus its buff bonus, and defence is
        // summed the same way. Example: 30 + 10 + 0 against 15 + 5 + 0 loses 20 HP; anything below
        // 0 becomes 0.
        int atk = other.atk + other.atk_item + BuffData.AtkItem(other.buffs);
        int def = self.def + self.def_item + BuffData.DefeatItem(self.buffs);
        return Math.Max(0, atk - def);
    }

    //同一对手的新一局
    public void RoundDoneInit()
    {
        surplusPais = new List<int>();
        for (int i = 1; i <= 11; i++)
        {
            surplusPais.Add(i);
        }
        score_down = 0;
        score_up = 0;
        score_down_zero = 0;
        score_up_zero = 0;
        lastPai_down = 0;
        lastPai_up = 0;
        pai_count_down = 0;
        pai_count_up = 0;
        // The bust limit goes back to 21 at the start of every round.
        max_score_pai = 21;
        isDealing = false;
        iswant_player1 = true;
        iswant_player2 = true;
        turn_count = 0;
    }

    //新的对手
    public void ReRoundInit()
    {
        RoundDoneInit();
        // Only the upper side's kings are cleared, so the lower player keeps their king count when
        // facing a new opponent.
        king_count_up = 0;
    }
}

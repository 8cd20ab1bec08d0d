/*
 * Removes every fault buff from the card owner and every non-fault buff from the opponent, then
 * refreshes both players' buff displays. The two branches are mirror images with the players
 * swapped.
 */
using UnityEngine;

/// <summary>
/// 清除牌 卡库牌enum为8
/// </summary>
public class CleanActive : KingActive
{
    public override void Active()
    {
        base.Active();
        if(KInfo.player == PlayerEnum.player1)
        {
            // The i-- after RemoveAt rechecks the element that shifted into slot i. For example,
            // [fault, fault, atk] removes index 0, rechecks index 0, removes the second fault, and
            // ends as [atk].
            for(int i = 0; i < gameData.player1.buffs.Count;i++)
            {
                if(gameData.player1.buffs[i] == BuffEnum.fault)
                {
                    gameData.player1.buffs.RemoveAt(i);
                    i--;
                }
            }
            // The test is inverted here, so the opponent keeps only fault buffs. For example,
            // [atk, fault, def] becomes [fault].
            for(int i = 0; i < gameData.player2.buffs.Count;i++)
            {
                if(gameData.player2.buffs[i] != BuffEnum.fault)
                {
                    gameData.player2.buffs.RemoveAt(i);
                    i--;
                }
            }
            // Both displays are refreshed because both lists may have changed.
            MonoSingleton<UIManager>.Instance.FreshenBuff(PlayerEnum.player1, gameData);
            MonoSingleton<UIManager>.Instance.FreshenBuff(PlayerEnum.player2, gameData);
        }
        else
        {
            for (int i = 0; i < gameData.player2.buffs.Count; i++)
            {
                if (gameData.player2.buffs[i] == BuffEnum.fault)
                {
                    gameData.player2.buffs.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < gameData.player1.buffs.Count; i++)
            {
                if (gameData.player1.buffs[i] != BuffEnum.fault)
                {
                    gameData.player1.buffs.RemoveAt(i);
                    i--;
                }
            }
            MonoSingleton<UIManager>.Instance.FreshenBuff(PlayerEnum.player1, gameData);
            MonoSingleton<UIManager>.Instance.FreshenBuff(PlayerEnum.player2, gameData);
        }
    }
}

/*
 * Adds an atk buff to the card owner's list. It then refreshes the opponent's HP display, using
 * the opponent's HP and GetHpDown for the opponent, and shows the buff icon on the owner's side.
 */
using UnityEngine;

/// <summary>
/// 攻击牌 卡库牌enum为7
/// </summary>
public class AtkActive : KingActive
{
    public override void Active()
    {
        base.Active();
        if(KInfo.player == PlayerEnum.player1)
        {
            gameData.player1.buffs.Add(BuffEnum.atk);
            // This runs after the Add, so GetHpDown is called with the owner's new atk buff
            // already in place.
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player2, gameData.player2.HP, gameData.GetHpDown(PlayerEnum.player2));
        }
        else
        {
            gameData.player2.buffs.Add(BuffEnum.atk);
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player1, gameData.player1.HP, gameData.GetHpDown(PlayerEnum.player1));
        }
        MonoSingleton<UIManager>.Instance.AddBuff(KInfo.player, BuffEnum.atk);
    }
}

/*
 * Adds a def buff to the card owner. It then refreshes that same player's HP display with
 * GetHpDown for the owner and shows the buff icon.
 */
using UnityEngine;

/// <summary>
/// 防御牌 卡库牌enum为0
/// </summary>
public class DefActive : KingActive
{
    public override void Active()
    {
        base.Active();
        if(KInfo.player == PlayerEnum.player1)
        {
            gameData.player1.buffs.Add(BuffEnum.def);
            // This runs after the Add, so GetHpDown sees the new def buff.
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player1, gameData.player1.HP, gameData.GetHpDown(PlayerEnum.player1));
        }
        else
        {
            gameData.player2.buffs.Add(BuffEnum.def);
            MonoSingleton<UIManager>.Instance.ChangeHp(PlayerEnum.player2, gameData.player2.HP, gameData.GetHpDown(PlayerEnum.player2));
        }
        MonoSingleton<UIManager>.Instance.AddBuff(KInfo.player, BuffEnum.def);
        
    }
}

/*
 * Puts a fault buff on the opponent of the card's owner and shows the icon on that opponent's
 * side. While a player carries fault, KingActive refuses any card from them except Clean.
 */
using UnityEngine;

/// <summary>
/// 故障牌 卡库牌enum为2
/// </summary>
public class FaultActive : KingActive
{
    public override void Active()
    {
        base.Active();
        if(KInfo.player == PlayerEnum.player1)
        {
            gameData.player2.buffs.Add(BuffEnum.fault);
        }
        else
        {
            gameData.player1.buffs.Add(BuffEnum.fault);
        }
        if(KInfo.player == PlayerEnum.player1)
        {
            MonoSingleton<UIManager>.Instance.AddBuff(PlayerEnum.player2,BuffEnum.fault);
        }
        else
        {
            MonoSingleton<UIManager>.Instance.AddBuff(PlayerEnum.player1, BuffEnum.fault);
        }
        

    }
}

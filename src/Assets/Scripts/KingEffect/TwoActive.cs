/*
 * Passes 2 to TwoKingCallBack after the melt. It goes to CardManager without a player when the net
 * mode is none, and to NetCardManage with the owner otherwise.
 */
using UnityEngine;

/// <summary>
/// 牌2 卡库牌enum为9
/// </summary>
public class TwoActive : KingActive
{
    public override void Active()
    {
        base.Active();
        if(MonoSingleton<NetManager>.Instance.curNetModeEnum == NetModeEnum.none)
        {
            MonoSingleton<CardManager>.Instance.TwoKingCallBack(2);
        }
        else
        {
            MonoSingleton<NetCardManage>.Instance.TwoKingCallBack(KInfo.player, 2);
        }
    }

    
}

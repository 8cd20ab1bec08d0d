/*
 * Adds to the base melt sequence. When NetManager's mode is none, it calls
 * CardManager.AddKingCallBack for the owner. Otherwise it calls NetCardManage, which also receives
 * this card's index and num.
 */
using UnityEngine;

/// <summary>
/// 加成牌 卡库牌enum为1
/// </summary>
public class AddActive : KingActive
{
    /// <summary>
    /// num is only passed along in the networked callback.
    /// </summary>
    public int num;
    public override void Active()
    {
        base.Active();
        if(MonoSingleton<NetManager>.Instance.curNetModeEnum == NetModeEnum.none)
        {
            MonoSingleton<CardManager>.Instance.AddKingCallBack(KInfo.player);
        }
        else
        {
            MonoSingleton<NetCardManage>.Instance.AddKingCallBack(KInfo.player, index, num);
        }
    }
}

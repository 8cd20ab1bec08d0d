/*
 * After the melt, calls RecallActiveCallBack for the owner. The manager is chosen by NetManager's
 * mode, CardManager when it is none and NetCardManage otherwise, not by isnet.
 */
using UnityEngine;

/// <summary>
/// 召回牌
/// 卡库牌enum为3
/// </summary>
public class RecallActive : KingActive
{
    public override void Active()
    {
        base.Active();
        if(MonoSingleton<NetManager>.Instance.curNetModeEnum == NetModeEnum.none)
        {
            MonoSingleton<CardManager>.Instance.RecallActiveCallBack(KInfo.player);
        }
        else
        {
            MonoSingleton<NetCardManage>.Instance.RecallActiveCallBack(KInfo.player);
        }

    }


}

/*
 * After the melt, calls ChangeEndPai for the owner, but only when both pai_count_down and
 * pai_count_up exceed 1. isnet decides between NetCardManage and CardManager.
 */
using UnityEngine;

/// <summary>
/// 反转牌 卡库牌enum为6
/// </summary>
public class ReverseActive : KingActive
{
    public override void Active()
    {
        base.Active();
        if (isnet)
        {
            if (gameData.pai_count_down > 1 && gameData.pai_count_up > 1)
            {
                MonoSingleton<NetCardManage>.Instance.ChangeEndPai(KInfo.player);
            }
        }
        else
        {
            if (gameData.pai_count_down > 1 && gameData.pai_count_up > 1)
            {
                MonoSingleton<CardManager>.Instance.ChangeEndPai(KInfo.player);
            }
        }


    }
}

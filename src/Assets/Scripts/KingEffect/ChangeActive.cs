/*
 * After the melt, calls CardManager.ChangeEndPai for the owner, but only when both pai counts are
 * above 1.
 */
using UnityEngine;


/// <summary>
/// 交换牌 卡库牌enum为6
/// </summary>
public class ChangeActive : KingActive
{
    public override void Active()
    {
        base.Active();
        // With one card or none on either side, only the melt happens.
        if (gameData.pai_count_down > 1 && gameData.pai_count_up > 1)
        {
            MonoSingleton<CardManager>.Instance.ChangeEndPai(KInfo.player);
        }

    }
}

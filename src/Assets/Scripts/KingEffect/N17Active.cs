/*
 * After the melt starts, sets gameData.max_score_pai to 17 and refreshes the max-score display.
 */
using UnityEngine;

/// <summary>
/// 牌18 改手牌上限为17 卡库牌enum为4
/// </summary>
public class N17Active : KingActive
{
    public override void Active()
    {
        
        base.Active();
        
        gameData.max_score_pai = 17;

        MonoSingleton<UIManager>.Instance.FreshenMaxScore(17);
     }
}

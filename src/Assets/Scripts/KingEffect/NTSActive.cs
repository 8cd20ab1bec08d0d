/*
 * Same as N17Active but with 27: sets max_score_pai and refreshes the display.
 */
using UnityEngine;

/// <summary>
/// NTS 改手牌上限为27 卡库牌enum为5
/// </summary>
public class NTSActive : KingActive
{
    public override void Active()
    {
        base.Active();
        gameData.max_score_pai = 27;

        MonoSingleton<UIManager>.Instance.FreshenMaxScore(27);
    }
}

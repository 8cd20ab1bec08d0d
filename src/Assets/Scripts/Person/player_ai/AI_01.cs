/*
 * Decides a turn after a one-second pause by comparing how many remaining cards still fit under
 * the score limit with how many would exceed it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI_01 : AI
{
    PlayerInfo info;
    // Start is called before the first frame update
    void Start()
    {
    }

    public override void TurnStart(GameData gameData,List<GameObject> kings)
    {
        base.TurnStart(gameData,kings);
        StartCoroutine(TurnActive(gameData,kings));
    }
    
    IEnumerator TurnActive(GameData gameData,List<GameObject> kings)
    {
        yield return new WaitForSeconds(1.0f);

        int ablePais = 0;
        int unablePais = 0;
        // Headroom under the limit, e.g. limit 21 and score 15 give 6, so surplus cards 3, 5, 8,
        // 10 split into 2 able and 2 unable.
        int overScroe = gameData.max_score_pai- gameData.score_up;
        foreach (int i in gameData.surplusPais)
        {
            if (i<= overScroe)
            {
                ablePais += 1;
            }
            else
            {
                unablePais += 1;
            }
        }
        // Only a strict majority of fitting cards passes true; the 2-2 tie above passes false.
        if (ablePais > unablePais)
        {
            MonoSingleton<CardManager>.Instance.RoundChange(true);
        }else
        {
            MonoSingleton<CardManager>.Instance.RoundChange(false);
        }
        
    }
    void PopKing(KingActive kingActive)
    {
        kingActive.AutoPop(this);
    }
    
}

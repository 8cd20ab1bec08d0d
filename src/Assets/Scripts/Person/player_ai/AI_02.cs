/*
 * Plays a computer turn after a one-second pause. It builds a sorted list of candidate values,
 * then either takes the limit branch or works through a fixed priority of kings (Clean, Fault,
 * NTS, N17, Add, Two, Reverse, Recall or Def, Atk). It pops at most the first matching king for
 * each check and waits on isKingDone until KingDoneCallBack reports that king finished. It then
 * ends the turn through CardManager.RoundChange: the limit branch always passes false, and the
 * other branch counts how many candidates would push score_up past the limit and compares the
 * difference to rash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI_02 : AI
{
    /// <summary>
    /// Threshold for the final choice: RoundChange(true) is chosen while unable candidates minus
    /// able candidates stays below it.
    /// </summary>
    public int rash;
    /// <summary>
    /// Cleared next to each king pop and set back by KingDoneCallBack; each wait loop polls it
    /// every 0.5 seconds.
    /// </summary>
    bool isKingDone;

    public override void TurnStart(GameData gameData,List<GameObject> kings)
    {
        base.TurnStart(gameData,kings);
        StartCoroutine(TurnActive(gameData,kings));
    }

    IEnumerator TurnActive(GameData gameData, List<GameObject> kings)
    {
        yield return new WaitForSeconds(1.0f);
        // Starts true so the wait loops fall straight through when no king has been popped.
        isKingDone = true;
        // Always holds at least one value, since GetPais appends the extra score, so pais[0] is
        // the smallest candidate.
        List<int> pais = GetPais(gameData);

        // Taken when score_down_noking is already at or above the limit or would pass it with even
        // the smallest candidate, e.g. limit 21, score 19 and smallest 3; it may cast Clean or
        // Fault and then passes false.
        if (gameData.score_down_noking>=gameData.max_score_pai|| gameData.score_down_noking+pais[0] > gameData.max_score_pai)
        {
            //buff
            if (gameData.player2.buffs.Contains(BuffEnum.fault))
            {
                // Only the first king in list order whose active is Clean is popped; every later
                // foreach follows the same first-match rule.
                foreach (GameObject i in kings)
                {
                    KingActive kingActive = i.GetComponent<KingActive>();
                    if (kingActive.KInfo.active == "Clean")
                    {
                        PopKing(kingActive);
                        isKingDone = false;
                        break;
                    }
                }
            }
            while (!isKingDone)
            {
                yield return new WaitForSeconds(0.5f);
            }
            //如果有buffKing已经释放完，故障不可再用，此处防止故障的反复使用，爆牌时使用
            if(!gameData.player2.buffs.Contains(BuffEnum.fault) && gameData.king_count_down != 0)
            {
                //释放故障
                if (!gameData.player1.buffs.Contains(BuffEnum.fault))
                {
                    // Fault is cast here only when player2 is free of it, king_count_down is
                    // nonzero and player1 does not already carry it.
                    foreach (GameObject i in kings)
                    {
                        KingActive kingActive = i.GetComponent<KingActive>();
                        if (kingActive.KInfo.active == "Fault")
                        {
                            PopKing(kingActive);
                            isKingDone = false;
                            break;
                        }
                    }
                }
                while (!isKingDone)
                {
                    yield return new WaitForSeconds(0.5f);
                }
            }
            
            MonoSingleton<CardManager>.Instance.RoundChange(false);
            
        }
        else
        {
            // In this branch the kings are tried in a fixed priority order, each check waiting for
            // the previous king to finish, before the final pass or continue choice.
            if (gameData.player2.buffs.Contains(BuffEnum.fault))
            {
                foreach (GameObject i in kings)
                {
                    KingActive kingActive = i.GetComponent<KingActive>();
                    if (kingActive.KInfo.active == "Clean")
                    {
                        PopKing(kingActive);
                        isKingDone = false;
                        break;
                    }
                }
            }
            while (!isKingDone)
            {
                yield return new WaitForSeconds(0.5f);
            }
            //如果有buffKing已经释放完，故障不可再用，此处防止故障的反复使用，进入正常发牌阶段
            if (!gameData.player2.buffs.Contains(BuffEnum.fault))
            {
                //释放故障
                if (gameData.king_count_down != 0)
                {
                    // Unlike the limit branch, this Fault cast does not check player1's buffs.
                    foreach (GameObject i in kings)
                    {
                        KingActive kingActive = i.GetComponent<KingActive>();
                        if (kingActive.KInfo.active == "Fault")
                        {
                            PopKing(kingActive);
                            isKingDone = false;
                            break;
                        }
                    }
                }
                //1.释放NTS
                if (gameData.score_up >gameData.max_score_pai && gameData.max_score_pai == 21 && gameData.score_up <=27)
                {
                    // Reached only when the limit is 21 and score_up is 22 to 27, e.g. 24; the
                    // wait lets a pending Fault cast finish first.
                    while (!isKingDone)
                    {
                        yield return new WaitForSeconds(0.5f);
                    }
        
                    foreach (GameObject i in kings)
                    {
                        KingActive kingActive = i.GetComponent<KingActive>();
                        if (kingActive.KInfo.active == "NTS")
                        {
                            PopKing(kingActive);
                            isKingDone = false;
                            break;
                        }
                    }
                }
                while (!isKingDone)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                //2.释放N17
                if (gameData.score_up <= 17 && gameData.max_score_pai != 17 &&pais.Count>0 && gameData.score_down_noking+pais[0]>17)
                {
                    // Reached when score_up is at most 17, the limit is not 17, and
                    // score_down_noking plus the smallest candidate passes 17, e.g. 15 + 3 = 18.
                    foreach (GameObject i in kings)
                    {
                        KingActive kingActive = i.GetComponent<KingActive>();
                        if (kingActive.KInfo.active == "N17")
                        {
                            PopKing(kingActive);
                            isKingDone = false;
                            break;
                        }
                    }
                }
                while (!isKingDone)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                //3.释放TAI
                if (pais.Count>1 && gameData.score_down_noking + pais[0] + pais[1] > gameData.max_score_pai)
                {
                    // Reached when the two smallest candidates together would push
                    // score_down_noking past the limit, e.g. 14 + 3 + 5 = 22 against 21.
                    foreach (GameObject i in kings)
                    {
                        KingActive kingActive = i.GetComponent<KingActive>();
                        if (kingActive.KInfo.active == "Add")
                        {
                            PopKing(kingActive);
                            isKingDone = false;
                            break;
                        }
                    }
                }
                while (!isKingDone)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                //4.释放TWO
                if (gameData.score_up + 2 - gameData.max_score_pai <= 0 && (gameData.score_up + 2 - gameData.max_score_pai > -2))
                {
                    // The condition holds only for score_up equal to the limit minus 3 or minus 2,
                    // e.g. 18 or 19 with limit 21.
                    foreach (GameObject i in kings)
                    {
                        KingActive kingActive = i.GetComponent<KingActive>();
                        if (kingActive.KInfo.active == "Two")
                        {
                            PopKing(kingActive);
                            isKingDone = false;
                            break;
                        }
                    }
                }
                while (!isKingDone)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                //5.释放reverse
                int afterResver = gameData.score_up + gameData.score_down_last_score - gameData.score_up_last_score;
                // Passes only when that result is above score_up and lands on the limit or one
                // below it; 20 passes with limit 21.
                if (afterResver > gameData.score_up && afterResver <= gameData.max_score_pai && gameData.max_score_pai - afterResver <= 1)
                {
                    foreach (GameObject i in kings)
                    {
                        KingActive kingActive = i.GetComponent<KingActive>();
                        if (kingActive.KInfo.active == "Reverse")
                        {
                            isKingDone = false;
                            PopKing(kingActive);
                            break;
                        }
                    }
                }
                while (!isKingDone)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                //6.释放召回.拆弹
                if (gameData.score_up > gameData.max_score_pai)
                {
                    // Whichever of Recall or Def comes first in the list is popped; Recall also
                    // needs score_up minus score_up_last_score to be within the limit, e.g. 25 - 6
                    // = 19 against 21.
                    foreach (GameObject i in kings)
                    {
                        KingActive kingActive = i.GetComponent<KingActive>();
                        if (kingActive.KInfo.active == "Recall" && ((gameData.score_up - gameData.score_up_last_score)) <= gameData.max_score_pai)
                        {
                            isKingDone = false;
                            PopKing(kingActive);
                            break;
                        }
                        else if (kingActive.KInfo.active == "Def")
                        {
                            isKingDone = false;
                            PopKing(kingActive);
                            break;
                        }
                    }
                }
                while (!isKingDone)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                //7.释放攻击
                if (gameData.score_up == gameData.max_score_pai)
                {
        
                    // Atk is tried only when score_up equals the limit exactly.
                    foreach (GameObject i in kings)
                    {
                        KingActive kingActive = i.GetComponent<KingActive>();
                        if (kingActive.KInfo.active == "Atk")
                        {
                            isKingDone = false;
                            PopKing(kingActive);
                            break;
                        }
                    }
                }
                while (!isKingDone)
                {
                    yield return new WaitForSeconds(0.5f);
                }
        
            }
            //结束回合
            int ableNum = 0;
            int unableNum = 0;
            // The extra score from GetPais is counted like a card here. E.g. score_up 14, limit 21
            // and candidates 2, 5, 9 give 2 able and 1 unable; 1 - 2 = -1 is below a rash of 1, so
            // true is passed.
            foreach (int i in pais)
            {
                if (i + gameData.score_up > gameData.max_score_pai)
                {
                    unableNum += 1;
                }
                else
                {
                    ableNum += 1;
                }
            }
            if (unableNum - ableNum < rash)
            {
                MonoSingleton<CardManager>.Instance.RoundChange(true);
            }
            else
            {
                MonoSingleton<CardManager>.Instance.RoundChange(false);
            }
        }
        
        
    }

    List<int> GetPais(GameData gameData)
    {
        List<int> pais = new List<int>();

        // Difference between score_down and score_down_noking, appended as one more candidate
        // value.
        int otherScore = gameData.score_down - gameData.score_down_noking;


        for (int i = 0; i < gameData.surplusPais.Count; i++)
        {
            pais.Add(gameData.surplusPais[i]);
        }
        pais.Add(otherScore);

        //排序
        int tempInt = 0;
        // Exchange sort into ascending order, so pais[0] and pais[1] are the two smallest, e.g. 9,
        // 2, 5 becomes 2, 5, 9.
        for (int i = 0; i < pais.Count; i++)
        {
            for (int j = i + 1; j < pais.Count; j++)
            {
                if (pais[i] > pais[j])
                {
                    tempInt = pais[i];
                    pais[i] = pais[j];
                    pais[j] = tempInt;
                }
            }
        }
        return pais;
        
    }
    void PopKing(KingActive kingActive)
    {
        // Passes this AI to AutoPop; the wait loops in TurnActive end only when KingDoneCallBack
        // runs.
        kingActive.AutoPop(this);
    }

    public override void KingDoneCallBack()
    {
        base.KingDoneCallBack();
        // Ends whichever wait loop in TurnActive is currently polling.
        isKingDone = true;
    }

}

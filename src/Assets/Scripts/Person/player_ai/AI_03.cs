/*
 * Computer player whose turn coroutine only waits 0.02 seconds and makes no further calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI_03 : AI
{
    public override void TurnStart(GameData gameData, List<GameObject> kings)
    {
        base.TurnStart(gameData, kings);
        StartCoroutine(TurnActive(gameData, kings));
    }
    
    IEnumerator TurnActive(GameData gameData, List<GameObject> kings)
    {
        yield return new WaitForSeconds(0.02f);
    }
}

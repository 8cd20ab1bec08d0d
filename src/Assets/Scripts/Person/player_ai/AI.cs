/*
 * Base for computer players; both hooks do nothing unless a subclass overrides them.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI : MonoBehaviour
{
    public virtual void TurnStart(GameData gameData,List<GameObject> kings)
    {
    }

    public virtual void KingDoneCallBack()
    {

    }
}

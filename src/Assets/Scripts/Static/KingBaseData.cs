/*
 * Maps each king card index to a name and to a behaviour script through two parallel arrays, so
 * both arrays must keep the same order and length. StringToInt turns a name back into its index
 * and gives -1 when nothing matches. AddActive attaches the matching KingActive subclass to an
 * object and records the card's name in that script's KInfo.
 */
using System;
using UnityEngine;

/// <summary>
/// 王牌数据 下标即卡库牌enum 名字同Sprite/King/下的图片名
/// </summary>
public static class KingBaseData
{
    private static string[] kings = {
        "Def",
        "Add",
        "Fault",
        "Recall",
        "N17",
        "NTS",
        "Reverse",
        "Atk",
        "Clean",
        "Two"
    };

    //每张王牌的脚本 下标同上
    private static Type[] actives = {
        typeof(DefActive),
        typeof(AddActive),
        typeof(FaultActive),
        typeof(RecallActive),
        typeof(N17Active),
        typeof(NTSActive),
        typeof(ReverseActive),
        typeof(AtkActive),
        typeof(CleanActive),
        typeof(TwoActive)
    };

    public static string[] GetData()
    {
        return kings;
    }

    public static int GetCount()
    {
        return kings.Length;
    }

    public static int StringToInt(string name)
    {
        for (int i = 0; i < kings.Length; i++)
        {
            if (kings[i] == name)
            {
                return i;
            }
        }
        return -1;
    }

    //给物体挂上对应的王牌脚本
    public static KingActive AddActive(int index, GameObject gameObject)
    {
        // AddComponent with a Type returns a Component, so the result is cast; an index outside 0
        // to 9 throws when the array is read.
        KingActive kingActive = (KingActive)gameObject.AddComponent(actives[index]);
        kingActive.KInfo.active = kings[index];
        return kingActive;
    }
}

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
        KingActive kingActive;
        switch (index)
        {
            case 0:
                kingActive = gameObject.AddComponent<DefActive>();
                break;
            case 1:
                kingActive = gameObject.AddComponent<AddActive>();
                break;
            case 2:
                kingActive = gameObject.AddComponent<FaultActive>();
                break;
            case 3:
                kingActive = gameObject.AddComponent<RecallActive>();
                break;
            case 4:
                kingActive = gameObject.AddComponent<N17Active>();
                break;
            case 5:
                kingActive = gameObject.AddComponent<NTSActive>();
                break;
            case 6:
                kingActive = gameObject.AddComponent<ReverseActive>();
                break;
            case 7:
                kingActive = gameObject.AddComponent<AtkActive>();
                break;
            case 8:
                kingActive = gameObject.AddComponent<CleanActive>();
                break;
            case 9:
                kingActive = gameObject.AddComponent<TwoActive>();
                break;
            default:
                return null;
        }
        kingActive.KInfo.active = kings[index];
        return kingActive;
    }
}

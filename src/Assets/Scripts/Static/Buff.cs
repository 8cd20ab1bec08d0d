/*
 * Lists the buff kinds in three parallel tables whose positions match, and provides helpers that
 * strip some buffs from a list and total attack or defence bonuses.
 */
using System.Collections.Generic;

public enum BuffEnum
{
    none,
    atk,
    def,
    fault,
    red_atk,
    red_def
}
public static class BuffData
{
    /// <summary>
    /// Matches the length of the two arrays and the dictionary below.
    /// </summary>
    public static int count = 6;
    
    public static string[] buffs = {
        "none",
        "atk_buff",
        "def_buff",
        "fault_buff",
        "red_atk",
        "red_def"
    };
    public static BuffEnum[] buffEnums = {
        BuffEnum.none,
        BuffEnum.atk,
        BuffEnum.def,
        BuffEnum.fault,
        BuffEnum.red_atk,
        BuffEnum.red_def
    };
    public static Dictionary<BuffEnum, int> buffToInt = new Dictionary<BuffEnum, int>
    {
        {BuffEnum.none,0},
        {BuffEnum.atk,1 },
        {BuffEnum.def,2 },
        {BuffEnum.fault,3 },
        {BuffEnum.red_atk,4 },
        {BuffEnum.red_def,5 }
    };
    public static List<BuffEnum> BuffControll(List<BuffEnum> buffs)
    {
        // Removes atk, def and fault in place and returns the same list; i-- rechecks the element
        // that shifted into the slot. E.g. atk, fault, red_atk leaves just red_atk.
        for (int i = 0; i < buffs.Count; i++)
        {
            //buff
            if(buffs[i] == BuffEnum.atk || buffs[i] == BuffEnum.def || buffs[i] == BuffEnum.fault)
            {
                buffs.RemoveAt(i);
                i--;
            }
        }
        return buffs;
    }
    //查询攻击buff
    public static int AtkItem(List<BuffEnum> buffs)
    {
        int num = 0;
        // Each atk or red_atk entry adds 20, duplicates included, e.g. atk and red_atk give 40; an
        // empty list gives 0.
        foreach (var i in buffs)
        {
            if(i == BuffEnum.atk || i == BuffEnum.red_atk)
            {
                num += 20;
            }
        }
        return num;
    }
    //查询防御buff
    public static int DefeatItem(List<BuffEnum> buffs)
    {
        int num = 0;
        foreach (var i in buffs)
        {
            if (i == BuffEnum.def || i == BuffEnum.red_def)
            {
                num += 20;
            }
        }
        return num;
    }
}

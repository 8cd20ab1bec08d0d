/*
 * Static table and rules for weapons. The name array, the enum array and the enum-to-index
 * dictionary share one order, with none at index 0. weaponAdd and weaponDel change a PlayerInfo's
 * weapon list and apply or undo that weapon's stat bonuses through Lasting, using the same amounts
 * with opposite sign. weaponActive applies one round's damage and the knife_blood heal. The
 * RandomWeapon overloads and WeaponUnLuck draw from pools built from the save's unlocked weapons
 * or from the full list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武器数据 下标0为none 其余同WeaponEnum的顺序 名字同Sprite/Weapon/下的图片名
/// </summary>
public static class WeaponData
{
    private static string[] weapons = {
        "none",
        "knife_blood",
        "box_head",
        "riot",
        "rapier",
        "shield",
        "dice",
        "chip",
        "flame_tear",
        "endure_limb",
        "dress"
    };

    private static WeaponEnum[] weaponEnums = {
        WeaponEnum.none,
        WeaponEnum.knife_blood,
        WeaponEnum.box_head,
        WeaponEnum.riot,
        WeaponEnum.rapier,
        WeaponEnum.shield,
        WeaponEnum.dice,
        WeaponEnum.chip,
        WeaponEnum.flame_tear,
        WeaponEnum.endure_limb,
        WeaponEnum.dress
    };

    /// <summary>
    /// GetWeaponString uses this to find a weapon's slot in the weapons array, so each value here
    /// must be that weapon's position in both arrays.
    /// </summary>
    private static Dictionary<WeaponEnum, int> weaponDic = new Dictionary<WeaponEnum, int>
    {
        {WeaponEnum.none,0 },
        {WeaponEnum.knife_blood,1 },
        {WeaponEnum.box_head,2 },
        {WeaponEnum.riot,3 },
        {WeaponEnum.rapier,4 },
        {WeaponEnum.shield,5 },
        {WeaponEnum.dice,6 },
        {WeaponEnum.chip,7 },
        {WeaponEnum.flame_tear,8 },
        {WeaponEnum.endure_limb,9 },
        {WeaponEnum.dress,10 }
    };

    public static string[] GetData()
    {
        // These getters hand out the shared static objects themselves, not copies, so a change
        // made by a caller shows up in every later lookup.
        return weapons;
    }

    public static WeaponEnum[] GetWeaponEnums()
    {
        return weaponEnums;
    }

    public static Dictionary<WeaponEnum, int> GetWeaponDic()
    {
        return weaponDic;
    }

    //武器图鉴里显示的名字
    public static string GetWeaponString(WeaponEnum weapon)
    {
        // The info text is looked up by the weapon's name, and only the part before the first
        // full-width comma "，" is kept; text without that comma comes back whole.
        string info = MonoSingleton<SourceManager>.Instance.LoadWeaponInfo(weapons[weaponDic[weapon]]);
        return info.Split('，')[0];
    }

    //获得武器及其持续效果
    public static void weaponAdd(PlayerInfo player, WeaponEnum weapon)
    {
        // none is ignored, so it never enters a player's weapon list and never changes stats.
        if (weapon == WeaponEnum.none)
        {
            return;
        }
        player.weapons.Add(weapon);
        Lasting(player, weapon, 1);
        if (weapon == WeaponEnum.box_head)
        {
            // This one-time +20 HP is not undone by weaponDel.
            player.HP += 20;
        }
        //断肢再生只用于单机
        if (weapon == WeaponEnum.endure_limb && IsSinglePlayer1(player))
        {
            MonoSingleton<UIManager>.Instance.EndrueLimbAwake();
        }
    }

    //失去武器及其持续效果
    public static void weaponDel(PlayerInfo player, WeaponEnum weapon)
    {
        // List.Remove returns false when the weapon is not held, which skips the undo, so bonuses
        // are never subtracted for a weapon that was never added. If a weapon is held twice, only
        // one copy is removed.
        if (!player.weapons.Remove(weapon))
        {
            return;
        }
        Lasting(player, weapon, -1);
        // The limb UI is put to sleep only if it was awake, and the flag is cleared first.
        if (weapon == WeaponEnum.endure_limb && IsSinglePlayer1(player) && MonoSingleton<UIManager>.Instance.isEndrueAwake)
        {
            MonoSingleton<UIManager>.Instance.isEndrueAwake = false;
            MonoSingleton<UIManager>.Instance.endrueLimbRootActive.Sleep();
        }
    }

    //持有武器期间的加成 sign为1加上 -1去掉
    private static void Lasting(PlayerInfo player, WeaponEnum weapon, int sign)
    {
        // sign 1 adds a bonus and -1 subtracts the same amount. For example, riot gives atk_item
        // +20 and def_item −10 and then reverses exactly. Weapons without a case here
        // (knife_blood, box_head, flame_tear, endure_limb) have no lasting stats in this method.
        switch (weapon)
        {
            case WeaponEnum.riot:
                player.atk_item += 20 * sign;
                player.def_item -= 10 * sign;
                break;
            case WeaponEnum.rapier:
                player.atk_item += 10 * sign;
                break;
            case WeaponEnum.shield:
                player.def_item += 10 * sign;
                break;
            case WeaponEnum.dice:
                player.luck_item += 20 * sign;
                break;
            case WeaponEnum.chip:
                player.kingnum += 2 * sign;
                break;
            case WeaponEnum.dress:
                player.luck_item += 10 * sign;
                player.def_item += 5 * sign;
                break;
        }
    }

    /// <summary>
    /// 一局结算 atk为胜者攻击 def为败者防御
    /// </summary>
    public static void weaponActive(PlayerEnum victor, GameData gameData, int atk, int def, bool isTie)
    {
        // A tie deals no damage and triggers no heal.
        if (isTie)
        {
            return;
        }
        PlayerInfo winner = victor == PlayerEnum.player1 ? gameData.player1 : gameData.player2;
        PlayerInfo loser = victor == PlayerEnum.player1 ? gameData.player2 : gameData.player1;

        // The winner's atk_item is added here on top of the atk passed in. Example: atk 30 +
        // atk_item 20 − def 15 = 35; a negative result becomes 0.
        int damage = atk + winner.atk_item - def;
        if (damage < 0)
        {
            damage = 0;
        }
        loser.HP -= damage;
        if (loser.HP < 0)
        {
            loser.HP = 0;
        }
        // Only damage dealt by player1 is added to the statistics.
        if (victor == PlayerEnum.player1)
        {
            gameData.plaeyrDemage += damage;
        }

        foreach (WeaponEnum weapon in winner.weapons)
        {
            // Each knife_blood held heals 10, but only while HP is below 100, and the result is
            // capped at 100. For example, 95 becomes 105 and then 100. A second copy heals again
            // in the same loop.
            if (weapon == WeaponEnum.knife_blood && winner.HP < 100)
            {
                winner.HP += 10;
                if (winner.HP > 100)
                {
                    winner.HP = 100;
                }
            }
        }
    }

    //开局从存档已解锁的武器中随机3个
    public static WeaponEnum[] RandomWeapon()
    {
        // The pool comes from the save's unlocked weapons, skipping none and any duplicates, so no
        // weapon can be offered twice.
        List<WeaponEnum> pool = new List<WeaponEnum>();
        foreach (WeaponEnum weapon in MonoSingleton<GameManager>.Instance.saveData.weapons)
        {
            if (weapon != WeaponEnum.none && !pool.Contains(weapon))
            {
                pool.Add(weapon);
            }
        }
        return RandomPick(pool);
    }

    //事件中随机3个玩家未拥有的武器
    public static WeaponEnum[] RandomWeapon(List<WeaponEnum> owned)
    {
        // Every weapon except none and the ones in owned can be offered.
        List<WeaponEnum> pool = new List<WeaponEnum>();
        foreach (WeaponEnum weapon in weaponEnums)
        {
            if (weapon != WeaponEnum.none && !owned.Contains(weapon))
            {
                pool.Add(weapon);
            }
        }
        return RandomPick(pool);
    }

    //随机一个存档中未解锁的武器 全部解锁时为none
    public static WeaponEnum WeaponUnLuck()
    {
        // A copy of the save's list, used only for Contains.
        List<WeaponEnum> unlocked = new List<WeaponEnum>(MonoSingleton<GameManager>.Instance.saveData.weapons);
        List<WeaponEnum> pool = new List<WeaponEnum>();
        foreach (WeaponEnum weapon in weaponEnums)
        {
            if (weapon != WeaponEnum.none && !unlocked.Contains(weapon))
            {
                pool.Add(weapon);
            }
        }
        // When every weapon is already unlocked there is nothing left to pick, so none is
        // returned.
        if (pool.Count == 0)
        {
            return WeaponEnum.none;
        }
        return pool[Random.Range(0, pool.Count)];
    }

    private static WeaponEnum[] RandomPick(List<WeaponEnum> pool)
    {
        // Picks min(3, pool.Count) weapons. Each pick is removed from the pool, so the results
        // never repeat. A pool of 5 gives 3 weapons, a pool of 2 gives both, and an empty pool
        // gives an empty array. The pool passed in is emptied by the same amount.
        int count = pool.Count < 3 ? pool.Count : 3;
        WeaponEnum[] result = new WeaponEnum[count];
        for (int i = 0; i < count; i++)
        {
            // UnityEngine.Random.Range with int arguments excludes the maximum, so the index is
            // always within the list.
            int index = Random.Range(0, pool.Count);
            result[i] = pool[index];
            pool.RemoveAt(index);
        }
        return result;
    }

    private static bool IsSinglePlayer1(PlayerInfo player)
    {
        // True only for the lower player when no network mode is set.
        return player.playerType == PlayerEnum.player1
            && MonoSingleton<NetManager>.Instance.curNetModeEnum == NetModeEnum.none;
    }
}

/*
 * A serializable per-player record of base stats, item bonuses, card lists, buffs and weapons,
 * filled in by one constructor.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerInfo
{
    public PlayerEnum playerType;
    public int HP;
    public int atk;
    public int def;
    public int luck;
    public int souls;

    public int luck_item;
    public int def_item;
    public int atk_item;

    public int kingnum;

    public int lv;
    public string name;
    public string head_name;
    public List<int> kings;
    public List<int> kingsIn;
    public List<BuffEnum> buffs;
    public List<WeaponEnum> weapons;

    /// <summary>
    /// The heap, weapon and buff lists are stored by reference, so the card effects' Add and Remove
    /// calls on buffs change the caller's list too. kingnum is fixed at 8, the item bonuses start
    /// at 0, kingsIn starts empty, and lv and souls stay 0.
    /// </summary>
    public PlayerInfo(PlayerEnum p,string name, string head_ss, int luck, int atk, int def, int Hp, List<int> heap, List<WeaponEnum> weaponEnums, List<BuffEnum> buffEnums)
    {
        playerType = p;
        this.luck = luck;
        
        kingnum = 8;
        this.atk = atk;
        this.def = def;
        HP = Hp;
        luck_item = 0;
        atk_item = 0;
        def_item = 0;
        head_name = head_ss;
        this.name = name;
        kings = heap;
        kingsIn = new List<int>();
        buffs = buffEnums;
        weapons = weaponEnums;
    }
}

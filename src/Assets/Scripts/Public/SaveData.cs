/*
 * Persistent progress for one player. The constructor takes the level, jinyan, name and unlocked
 * weapons, and starts the launch count, cleared flag and online win and loss counts at zero or
 * false.
 */
using System;

/// <summary>
/// 存档 由SerializeHelper序列化
/// </summary>
[Serializable]
public class SaveData
{
    public int lv;
    public int jinyan;
    public string player_name;
    public WeaponEnum[] weapons;     // 已解锁的武器

    public int startNum;            // 启动次数
    public bool isClear;            // 是否通关
    public int net_win_num;
    public int net_lose_num;

    public SaveData(int lv, int jinyan, string player_name, WeaponEnum[] weapons)
    {
        this.lv = lv;
        this.jinyan = jinyan;
        this.player_name = player_name;
        this.weapons = weapons;
        startNum = 0;
        isClear = false;
        net_win_num = 0;
        net_lose_num = 0;
    }
}

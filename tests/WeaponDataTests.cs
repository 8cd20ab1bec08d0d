/*
 * Unit tests of WeaponData's static helpers on players built by hand. They cover the index, name
 * and enum tables, and how weaponActive takes HP from the loser and what weapons change in that.
 * They also cover how weaponAdd and weaponDel apply and undo each weapon's effect, and the random
 * weapon and unlock picks against a save set on GameManager.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class WeaponDataTests
{
    static PlayerInfo Player(PlayerEnum p)
    {
        // Both test players start at 100 HP, which every HP check here counts down from, and have
        // no weapons or buffs.
        return new PlayerInfo(p, "n", "h", 50, 20, 0, 100, new List<int> { 0 }, new List<WeaponEnum>(), new List<BuffEnum>());
    }

    static GameData Data()
    {
        return new GameData(Player(PlayerEnum.player1), Player(PlayerEnum.player2));
    }

    /// <summary>
    /// Every weapon except none, used to build a save in which all weapons are unlocked.
    /// </summary>
    static readonly WeaponEnum[] all = WeaponData.GetWeaponEnums().Where(w => w != WeaponEnum.none).ToArray();

    [Fact]
    public void IndexesNamesAndEnumsAgree()
    {
        Assert.Equal("none", WeaponData.GetData()[0]);
        // GetData lists the names in the order of GetWeaponEnums, with none at 0, and GetWeaponDic
        // maps each enum back to that position.
        Assert.Equal(WeaponData.GetData(), WeaponData.GetWeaponEnums().Select(w => w.ToString()));
        foreach (WeaponEnum w in WeaponData.GetWeaponEnums())
        {
            Assert.Equal(w, WeaponData.GetWeaponEnums()[WeaponData.GetWeaponDic()[w]]);
        }
    }

    [Fact]
    public void LoserLosesAtkPlusItemLessDefAndPlayerDamageIsTallied()
    {
        GameData data = Data();
        data.player1.atk_item = 10;
        data.player2.atk_item = 5;

        // Player1 wins a round, then player2 wins one. Player2 ends 25 down and player1 20 down,
        // and plaeyrDemage holds only 25, so the second blow is not added to it.
        WeaponData.weaponActive(PlayerEnum.player1, data, 30, 15, false);
        WeaponData.weaponActive(PlayerEnum.player2, data, 20, 5, false);

        Assert.Equal(100 - 25, data.player2.HP);
        Assert.Equal(100 - 20, data.player1.HP);
        Assert.Equal(25, data.plaeyrDemage);
    }

    [Fact]
    public void TieHurtsNobody()
    {
        GameData data = Data();
        data.player1.weapons.Add(WeaponEnum.knife_blood);
        data.player1.HP = 50;

        // The last argument set to true makes the round a tie: no HP changes, and player1's
        // knife_blood heals nothing from 50.
        WeaponData.weaponActive(PlayerEnum.player1, data, 60, 0, true);

        Assert.Equal(new[] { 50, 100, 0 }, new[] { data.player1.HP, data.player2.HP, data.plaeyrDemage });
    }

    [Fact]
    public void DefenceAboveAttackDealsNothingAndHpStopsAtZero()
    {
        GameData data = Data();
        // A score of 10 against 40 leaves player2 at 100, while 150 against 0 takes player1 down
        // to 0 and no lower.
        WeaponData.weaponActive(PlayerEnum.player1, data, 10, 40, false);
        Assert.Equal(100, data.player2.HP);

        WeaponData.weaponActive(PlayerEnum.player2, data, 150, 0, false);
        Assert.Equal(0, data.player1.HP);
    }

    [Fact]
    public void KnifeBloodHealsTheVictorUpTo100()
    {
        GameData data = Data();
        WeaponData.weaponAdd(data.player2, WeaponEnum.knife_blood);
        data.player2.HP = 95;

        // From 95 HP, the winner's heal stops at 100.
        WeaponData.weaponActive(PlayerEnum.player2, data, 30, 0, false);

        Assert.Equal(100, data.player2.HP);
    }

    // hp, atk_item, def_item, luck_item, kingnum after taking; hp stays after giving back
    [Theory]
    [InlineData(WeaponEnum.box_head, 120, 0, 0, 0, 8)]
    [InlineData(WeaponEnum.riot, 100, 20, -10, 0, 8)]
    [InlineData(WeaponEnum.rapier, 100, 10, 0, 0, 8)]
    [InlineData(WeaponEnum.shield, 100, 0, 10, 0, 8)]
    [InlineData(WeaponEnum.dice, 100, 0, 0, 20, 8)]
    [InlineData(WeaponEnum.chip, 100, 0, 0, 0, 10)]
    [InlineData(WeaponEnum.flame_tear, 100, 0, 0, 0, 8)]
    [InlineData(WeaponEnum.endure_limb, 100, 0, 0, 0, 8)]
    [InlineData(WeaponEnum.dress, 100, 0, 5, 10, 8)]
    public void EachWeaponsEffectComesAndGoesWithIt(WeaponEnum w, int hp, int atkItem, int defItem, int luckItem, int kingnum)
    {
        // player2: endure_limb's panel is the single-play player1's only
        PlayerInfo p = Player(PlayerEnum.player2);
        // Shield goes on first, so each row also shows a weapon's effect adding to another's:
        // def_item stays 10 higher throughout.
        WeaponData.weaponAdd(p, WeaponEnum.shield);

        WeaponData.weaponAdd(p, w);
        Assert.Equal(new[] { hp, atkItem, defItem + 10, luckItem, kingnum }, new[] { p.HP, p.atk_item, p.def_item, p.luck_item, p.kingnum });

        // Removing w takes back its atk, def, luck and kingnum changes but not the HP, so
        // box_head's 120 stays.
        WeaponData.weaponDel(p, w);
        Assert.Equal(new[] { hp, 0, 10, 0, 8 }, new[] { p.HP, p.atk_item, p.def_item, p.luck_item, p.kingnum });
        Assert.Equal(new List<WeaponEnum> { WeaponEnum.shield }, p.weapons);
    }

    [Fact]
    public void RandomPicksAreThreeDistinctAllowedWeapons()
    {
        WeaponEnum[] unlocked = { WeaponEnum.knife_blood, WeaponEnum.shield, WeaponEnum.rapier, WeaponEnum.chip };
        GameManager.Instance.saveData = new SaveData(1, 0, "player1", unlocked);
        List<WeaponEnum> owned = new List<WeaponEnum> { WeaponEnum.dice, WeaponEnum.riot, WeaponEnum.dress, WeaponEnum.box_head };
        // For fifty seeds, the start pick is checked against the unlocked list, the offer against
        // the owned list, and the unlock pick against both the unlocked weapons and none.
        for (int seed = 0; seed < 50; seed++)
        {
            UnityEngine.Random.InitState(seed);
            // Without an argument, the pick is made from the save's unlocked weapons.
            WeaponEnum[] start = WeaponData.RandomWeapon();
            Assert.Equal(3, start.Distinct().Count());
            Assert.Subset(new HashSet<WeaponEnum>(unlocked), new HashSet<WeaponEnum>(start));

            WeaponEnum[] offer = WeaponData.RandomWeapon(owned);
            Assert.Equal(3, offer.Distinct().Count());
            Assert.DoesNotContain(offer, w => w == WeaponEnum.none || owned.Contains(w));

            WeaponEnum unlock = WeaponData.WeaponUnLuck();
            Assert.DoesNotContain(unlock, unlocked.Append(WeaponEnum.none));
        }
    }

    [Fact]
    public void NothingToUnlockWhenAllAre()
    {
        // With every weapon unlocked, the unlock pick is none.
        GameManager.Instance.saveData = new SaveData(9, 900, "player1", all);
        Assert.Equal(WeaponEnum.none, WeaponData.WeaponUnLuck());
    }
}

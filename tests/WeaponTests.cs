/*
 * Drives weapon screens and rounds in the test process. The weapon book pages through its entries
 * for a save with five unlocked weapons. Challenge rounds are settled with chosen weapons and HP
 * to check damage, healing, the HP bars and the ninth opponent. Page and Row turn a book page and
 * a weapon row into strings for comparison.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine.UI;
using Xunit;

public class WeaponTests
{
    // The book's three names, then its arrows.
    static string Page()
    {
        // A middle page gives "a|b|c up down", and a page without the BookNext arrow ends without
        // " down".
        return string.Join("|", Enumerable.Range(0, 3).Select(i => Game.Text("Entry" + i + "/Name")))
            + (Game.Shown("BookLast") ? " up" : "") + (Game.Shown("BookNext") ? " down" : "");
    }

    static string Row(int player)
    {
        // The sprite names of WeaponSlot0 to WeaponSlot4 in that player's row, with empty slots
        // showing none.
        return string.Join(" ", Enumerable.Range(0, 5).Select(i => Player.Find("Player" + player + "Root/Weapons/WeaponSlot" + i).GetComponent<Image>().sprite.name));
    }

    [Fact]
    public void TheBookPagesThroughTheTenWeaponsShowingTheUnlockedOnes()
    {
        string path = Path.Combine(Path.GetTempPath(), "pr-tests", Guid.NewGuid().ToString("N"), "data");
        Directory.CreateDirectory(path);
        // A save with five weapons unlocked is written where Game.Start(path) will load it.
        SaveDataHelper.SaveData(SerializeHelper.Serialize(new SaveData(3, 200, "player1",
            new[] { WeaponEnum.dress, WeaponEnum.box_head, WeaponEnum.chip, WeaponEnum.riot, WeaponEnum.rapier })), Path.Combine(path, "save"));
        Game.Start(path);
        Player.Run(6);
        Player.Click("Interface");
        Player.Run(3);
        Player.Click("WeaponBook");

        // Locked entries read No Data; Entry0 on the first page is one of them and shows the none
        // sprite.
        string first = "No Data|箱首|暴乱 down";
        Assert.Equal(first, Page());
        Assert.Equal(new[] { "HP+20", "获得时HP立即增加20点。", "box_head", "none" },
            new[] { Game.Text("Entry1/Brief"), Game.Text("Entry1/Detail"), Player.Find("Entry1/Image").GetComponent<Image>().sprite.name, Player.Find("Entry0/Image").GetComponent<Image>().sprite.name });
        // Four pages hold ten entries, three per page and one on the last page, whose other two
        // names are blank and which has no down arrow.
        string[] pages = { "刺剑|No Data|No Data up down", "芯片|No Data|No Data up down", "礼服|| up" };
        foreach (string page in pages)
        {
            Player.Click("BookNext");
            Assert.Equal(page, Page());
        }
        // Going back shows the same pages in reverse order.
        foreach (string page in new[] { pages[1], pages[0], first })
        {
            Player.Click("BookLast");
            Assert.Equal(page, Page());
        }

        Player.Click("BookBack");
        WeaponBookRootActive book = MonoSingleton<UIManager>.Instance.weaponBookRootActive;
        Assert.False(Game.Shown("Entry0"));
        Assert.True(Game.Shown("Challenge"));
        // Leaving the book resets every name, brief and detail to No Data.
        Assert.All(book.weapons_name.Concat(book.weapons_brief).Concat(book.weapons_detail), t => Assert.Equal("No Data", t.text));
    }

    // Weapons of each side (names, space-separated), HPs before and after a round of these scores; npc_01 has 10 atk, the player 20.
    [Theory]
    [InlineData("rapier", "shield", 100, 100, 20, 10, 100, 80)]
    [InlineData("riot", "rapier", 100, 100, 10, 20, 70, 100)]
    [InlineData("knife_blood", "none", 50, 100, 20, 10, 60, 80)]
    [InlineData("knife_blood", "none", 95, 100, 20, 10, 100, 80)]
    [InlineData("box_head knife_blood", "none", 100, 100, 20, 10, 120, 80)]
    public void WeaponsChangeTheSettledRoundsDamageAndHeal(string weapons1, string weapons2, int hp1, int hp2, int down, int up, int hp1After, int hp2After)
    {
        GameData data = Game.StartChallenge(3);
        // The player's starting weapons are removed first, and ToArray copies the list because
        // weaponDel changes it while the loop runs.
        foreach (WeaponEnum w in data.player1.weapons.ToArray()) WeaponData.weaponDel(data.player1, w);
        data.player1.HP = hp1;
        data.player2.HP = hp2;
        foreach (string w in weapons1.Split(' ')) WeaponData.weaponAdd(data.player1, (WeaponEnum)Enum.Parse(typeof(WeaponEnum), w));
        foreach (string w in weapons2.Split(' ')) WeaponData.weaponAdd(data.player2, (WeaponEnum)Enum.Parse(typeof(WeaponEnum), w));

        // Traced with the attack values above: rapier's +10 against shield's +10 defence takes 20
        // off player2. In the second row, npc_01's 10 plus rapier's 10 against riot's -10 defence
        // takes 30 from player1. knife_blood heals the winner 10, from 50 to 60 or from 95 up to
        // 100, and box_head's 120 is not cut back.
        Game.Settle(data, down, up);

        Assert.Equal(new[] { hp1After, hp2After }, new[] { data.player1.HP, data.player2.HP });
        // Each HP bar's width equals the HP, so the bar is 120 wide at 120 HP.
        Assert.Equal(new[] { hp1After, hp2After }, new[] { 1, 2 }.Select(p => (int)Player.Find("Player" + p + "Root/HP").GetComponent<HPUIActive>().before.sizeDelta.x));
    }

    [Fact]
    public void TheNinthOpponentComesWithItsWeaponsAndItsFlameTearLeavesItsRowWhenUsed()
    {
        GameData data = Game.StartChallenge(3);
        // num 7 makes the next opponent npc_09 once this one falls, and 1 HP lets the round of 20
        // against 10 finish it.
        MonoSingleton<GameManager>.Instance.num = 7;
        data.player2.HP = 1;
        Game.Settle(data, 20, 10);
        // Ten seconds let the next opponent come in with its weapons shown.
        Player.Run(10);
        Assert.Equal("npc_09", data.player2.head_name);
        Assert.Equal("riot dice chip flame_tear none", Row(2));

        data.player2.HP = 1;
        // Losing again at 1 HP leaves npc_09 at 1 while flame_tear's slot empties, and only the
        // first defeat is counted.
        Game.Settle(data, 20, 10);

        Assert.Equal(1, data.player2.HP);
        Assert.Equal("riot dice chip none none", Row(2));
        Assert.Equal(1, data.defeateEnemyCount);
    }
}

/*
 * Walks the rules tutorial in the test process. Each RuleGoOn click moves on to the next of the
 * rule file's 15 lines, and a demo deal and the weapon panel come up along the way. Closing the
 * tutorial hides its UI and removes every demo object.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void TheRulesTutorialDealsItsDemoLineByLineAndClearsIt()
    {
        Game.Start();
        Player.Run(6);
        Player.Click("Interface");
        Player.Run(3);
        Player.Click("Rule");
        Player.Run(5);
        string[] lines = MonoSingleton<SourceManager>.Instance.LoadTxt("rule").Split('\n');
        Assert.Equal(15, lines.Length);
        Assert.Equal("^_^ ：", Game.Text("RuleRoot/Face"));
        Assert.Equal(lines[1], Game.Text("RuleText"));

        GameObject[] demo = null;
        for (int line = 2; line < 15; line++)
        {
            Player.Click("RuleGoOn");
            Player.Run(0.1);
            // Two clicks 0.1 s apart must still advance by only one line, as the check two seconds
            // later shows.
            Player.Click("RuleGoOn"); // while the line types: it must not skip the next one
            Player.Run(2);
            Assert.Equal(lines[line], Game.Text("RuleText"));
            if (line == 8)
            {
                demo = new[] { "PaiDown/Pai1/pai_1(Clone)", "PaiDown/Pai2/pai_4(Clone)", "PaiUp/Pai1/pai_2(Clone)", "KingRoot/Down/Slot0/king(Clone)" }
                    .Select(Player.Find).ToArray();
                Assert.True(Game.Shown("pai_4(Clone)/Face"));
                Assert.False(Game.Shown("pai_2(Clone)/Face"));
                Assert.Equal("<color=white>5/21</color>", Game.Text("Player1Root/ScoreText"));
                Assert.False(Game.Shown("WeaponPanel"));
            }
            if (line == 11) Assert.True(Game.Shown("WeaponPanel"));
        }
        Assert.Equal("∪▽∪:", Game.Text("RuleRoot/Face"));

        Player.Click("RuleGoOn");
        Player.Run(3);
        Assert.False(Game.Shown("RuleRoot"));
        Assert.False(Game.Shown("GameUI"));
        // None of the kept demo objects is still among the engine's objects.
        Assert.Empty(Engine.Objects.Intersect(demo));
        Assert.Equal("游戏规则", Game.Text("Rule/Label"));
    }
}

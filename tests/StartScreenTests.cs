/*
 * Drives the game in the test process through its start screen. The first start writes a save with
 * one start, three weapons and a player name, and then the menu works. A second start on the same
 * data path keeps that name and counts two starts.
 */
using UnityEngine;
using Xunit;

public class StartScreenTests
{
    [Fact]
    public void FirstStartNamesThePlayerThenTheMenuOpens()
    {
        Game.Start();
        // A click half a second in, during the intro, leaves the interface up and the menu hidden.
        Player.Run(0.5);
        Player.Click("Interface");
        Player.Run(0.5);
        Assert.True(Game.Shown("Interface"));
        Assert.False(Game.Shown("Challenge"));

        // Six more seconds in, the save exists and the intro text shows its name in red.
        Player.Run(6);
        SaveData save = MonoSingleton<SourceManager>.Instance.LoadSaveData();
        Assert.Equal(1, save.startNum);
        Assert.Equal(new[] { WeaponEnum.knife_blood, WeaponEnum.shield, WeaponEnum.rapier }, save.weapons);
        Assert.Contains("<color=red>" + save.player_name + "</color>", Game.Text("Interface/Text"));
        Assert.Equal("WELCOME TO PROGRAM RECYCLE", Game.Text("TitleText"));

        Player.Click("Interface");
        Player.Run(3);
        Assert.False(Game.Shown("Interface"));
        Assert.Equal("挑战模式", Game.Text("Challenge/Label"));
        Assert.Equal("退出游戏", Game.Text("Quit/Label"));
        Assert.False(Game.Shown("CreateRoom"));

        Player.Click("Online");
        // Back lands while the buttons are still moving, and the second Online must still bring
        // CreateRoom to rest at (0, 100, 0).
        Player.Click("Back"); // while the room buttons still slide in
        Player.Run(1);
        Player.Click("Online");
        Player.Run(1);
        Assert.Equal(new Vector3(0, 100, 0), Player.Find("CreateRoom").transform.localPosition);
        Player.Click("Back");
        Player.Run(1);

        Player.Click("Quit");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void SecondStartKeepsTheNameAndStopsAtTheStartLine()
    {
        Game.Start();
        Player.Run(6);
        string name = MonoSingleton<SourceManager>.Instance.LoadSaveData().player_name;

        // Restarts on the first start's data directory, so its save is loaded again.
        Game.Start(Game.DataPath);
        Player.Run(6);
        string intro = Game.Text("Interface/Text");
        Assert.Contains("<color=red>" + name + "</color>", intro);
        // Trailing underscores are dropped before checking how the intro ends.
        Assert.EndsWith("进行任意操作开始\n>", intro.TrimEnd('_'));
        Assert.Equal(2, MonoSingleton<SourceManager>.Instance.LoadSaveData().startNum);
    }
}

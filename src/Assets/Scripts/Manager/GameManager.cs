/*
 * Runs an offline campaign of up to ten matches against a fixed list of NPCs, and passes the start
 * of a networked match on to NetCardManage. Awake writes a default save when none exists, then
 * loads it. StartGame moves the state from waiting to gaming. GameEnd sends each result either on
 * to ReStartGame, which sets up the next match, or to the statistics screen. An offline win
 * returns the state to waiting only when ReStartGame finishes the run. Online, StartNetGame sends
 * the local player's info. GetPlayer2InfoAndStartNetGame then builds the opponent and hands both
 * players to NetCardManage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// 游戏管理
public class GameManager : MonoSingleton<GameManager>
{
    public GameStateEnum gameState;   // 游戏状态
    public SaveData saveData;         // 存档
    /// <summary>
    /// Counts matches won in the current offline run. It is also the index into npcs for the next
    /// opponent and the source of the 10 - num rounds-left value.
    /// </summary>
    public int num;                 // 游戏完成盘数

    private PlayerInfo player1;   // 玩家1
    private PlayerInfo player2;   // 玩家2
    /// <summary>
    /// Opponent ids by match index. ReStartGame and GoOn index this with num of at most 9, so ten
    /// entries cover a full run.
    /// </summary>
    private string[] npcs = { "npc_01", "npc_02", "npc_03", "npc_04", "npc_05", "npc_06", "npc_07", "npc_08", "npc_09", "npc_10" };


    #region Unity回调方法
    protected override void Awake()
    {
        base.Awake();
        // The save lives at persistentDataPath + "/save". On first launch a default with three
        // starting weapons is written before LoadSaveData reads it.
        if (!SaveDataHelper.isExist(Application.persistentDataPath + "/save"))
        {
            MonoSingleton<SourceManager>.Instance.SavesaveData(new SaveData(1, 0, "player1", new WeaponEnum[] { WeaponEnum.knife_blood, WeaponEnum.shield, WeaponEnum.rapier }));
        }
        saveData = MonoSingleton<SourceManager>.Instance.LoadSaveData();
        gameState = GameStateEnum.waiting;
    }
    #endregion

    #region 游戏开始结束
    public void StartGame()
    {
        // Does nothing unless the state is waiting, so a second call during a run does not reset
        // num or reload the players.
        if (gameState != GameStateEnum.waiting) { return; }
        num = 0;
        PlayerInfo player = MonoSingleton<SourceManager>.Instance.LoadPlayerData("player");
        PlayerInfo npc = MonoSingleton<SourceManager>.Instance.LoadPlayerData("npc_01");
        MonoSingleton<UIManager>.Instance.StartGame(player, npc);
        gameState = GameStateEnum.gaming;
    }

    public void PlayerGuide() 
    {

    }

    private void ReStartGame()
    {
        // Each offline win raises num by one, starting from 0. The win that arrives while num is 9
        // (the tenth) ends the run with the winning statistics for the active mode.
        if (num == 9)   // 100%完成游戏
        {
            num = 0;
            if (MonoSingleton<NetManager>.Instance.curNetModeEnum == NetModeEnum.none)
            {
                MonoSingleton<UIManager>.Instance.StartStatistics(MonoSingleton<CardManager>.Instance.gameData, true);
            }
            else
            {
                MonoSingleton<UIManager>.Instance.StartStatistics(MonoSingleton<NetCardManage>.Instance.gameData, true);
            }
            gameState = GameStateEnum.waiting;
            return;
        }
        // After the third and sixth wins, an event choice replaces the next-round banner. num
        // still advances, and GoOn shows the banner later; for example, num 3 becomes 4, and GoOn
        // then shows 6 rounds left against npcs[4].
        if (num == 3 || num == 6)
        {
            MonoSingleton<MainCameraActive>.Instance.Horizontal();
            MonoSingleton<UIManager>.Instance.StartEventSelect();
            num++;
            return;
        }
        num++;
        MonoSingleton<MainCameraActive>.Instance.Horizontal();
        // Example: a win at num 0 makes num 1 and announces 9 rounds left against npcs[1].
        MonoSingleton<UIManager>.Instance.newRoundUIShowActive.Active(10 - num, npcs[num]);
    }

    public void GoOn() 
    {
        MonoSingleton<UIManager>.Instance.newRoundUIShowActive.Active(10 - num, npcs[num]);
    }
    
    public void GameEnd(PlayerEnum winer)
    {
        if (winer == PlayerEnum.player1)
        {
            if (MonoSingleton<NetManager>.Instance.curNetModeEnum == NetModeEnum.none)
            {
                ReStartGame();
                return;
            }
            else
            {
                MonoSingleton<UIManager>.Instance.StartNetStatistics(MonoSingleton<NetCardManage>.Instance.gameData, true);
            }
            gameState = GameStateEnum.waiting;
        }
        else
        {
            // A loss clears the run counter and shows the losing statistics for whichever mode is
            // active.
            num = 0;
            if (MonoSingleton<NetManager>.Instance.curNetModeEnum == NetModeEnum.none)
            {
                MonoSingleton<UIManager>.Instance.StartStatistics(MonoSingleton<CardManager>.Instance.gameData, false);
            }
            else 
            {
                MonoSingleton<UIManager>.Instance.StartNetStatistics(MonoSingleton<NetCardManage>.Instance.gameData, false);
            }
            gameState = GameStateEnum.waiting;
        }
    }
    #endregion

    #region 联网部分
    public void StartNetWait(NetModeEnum netModeEnum) 
    {
        MonoSingleton<UIManager>.Instance.netConnectUIRootActive.UIStart(netModeEnum);
    }

    public void StartNetGame()
    {
        player1 = MonoSingleton<SourceManager>.Instance.LoadPlayerData("player");
        // Sends the local player's name with a rank of 100 as an info message. player1 stays
        // cached for GetPlayer2InfoAndStartNetGame.
        MonoSingleton<NetManager>.Instance.SendMessage(new NetData(NetEnum.info,new PlayerInfoNetData(player1.name,100)));
    }

    public void GetPlayer2InfoAndStartNetGame(PlayerInfoNetData playerInfoNetData) 
    {
        // The opponent's stats come from the local "player" template, and only the name is taken
        // from the received data. StartNetGame must have set player1 before this runs.
        player2 = MonoSingleton<SourceManager>.Instance.LoadPlayerData("player");
        player2.name = playerInfoNetData.name;
        MonoSingleton<NetCardManage>.Instance.StartGame(player1, player2);
    }
    #endregion

    #region 教学
    public void StartShowTutorial() 
    {

    }
    #endregion
}

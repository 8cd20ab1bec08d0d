/// <summary>
/// waiting is 0, so it is the default value of this enum.
/// </summary>
public enum GameStateEnum
{
    /// <summary>
    /// 等待状态
    /// </summary>
    waiting, 

    /// <summary>
    /// 游戏状态
    /// </summary>
    gaming,
}

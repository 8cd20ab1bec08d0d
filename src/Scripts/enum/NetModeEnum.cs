public enum NetModeEnum
{
    /// <summary>
    /// none is 0. ClickOk sends network messages only when the mode is not none.
    /// </summary>
    none,
    /// <summary>
    /// 创建服务器
    /// </summary>
    sever,
    
    /// <summary>
    /// 创建客户端
    /// </summary>
    client, 
}

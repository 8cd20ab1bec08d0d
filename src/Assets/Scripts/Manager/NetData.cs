/*
 * Message types for network play. Each NetData carries a NetEnum tag and one payload: either a
 * string or a PlayerInfoNetData, depending on which constructor built it. InternetManager is an
 * empty component.
 */
using UnityEngine;
using System;

#region 联网数据类型
[Serializable]
public class NetData
{
    public NetEnum netEnum;
    public string data;
    public PlayerInfoNetData playerInfoNetData;
    public int index;

    public NetData(NetEnum ne, string data)
    {
        netEnum = ne;
        this.data = data;
    }

    public NetData(NetEnum ne, PlayerInfoNetData playerInfoNetData)
    {
        netEnum = ne;
        this.playerInfoNetData = playerInfoNetData;
    }
}

[Serializable]
public class PlayerInfoNetData
{
    public string name;
    public int rank;

    public PlayerInfoNetData(string name, int rank)
    {
        this.name = name;
        this.rank = rank;
    }
}
#endregion

public class InternetManager : MonoBehaviour
{
}

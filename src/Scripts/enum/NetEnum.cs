/*
 * Serializable network message categories; the weapon pick panel sends its choice as active.
 */
using UnityEngine;

[System.Serializable]
public enum NetEnum
{
    none, 

    connection, //连接类
    info,       //信息类
    system,     //系统信息
    active,
    back,
    heart, 
}

/*
 * Holds a card's active-effect name and the player who owns it.
 */
using UnityEngine;


public class KingInfo
{
    public string active;
    public PlayerEnum player;
}

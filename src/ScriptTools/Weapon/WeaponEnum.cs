/*
 * Weapon identifiers with explicit values zero to ten, ending in none.
 */
using UnityEngine;

public enum WeaponEnum
{
    knife_blood = 0,
    box_head = 1,
    riot = 2,
    rapier = 3,
    shield = 4,
    dice = 5,
    chip = 6,
    flame_tear = 7,
    endure_limb = 8,
    dress = 9,
    none=10,
}

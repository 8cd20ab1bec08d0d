/*
 * Wraps a single integer value that is set through the constructor.
 */
using UnityEngine;


public class PaiInfo
{
    public int num;

    public PaiInfo(int n)
    {
        num = n;
    }
}

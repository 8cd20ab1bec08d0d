/*
 * Returns a random whole number from 0 to 65535 as a decimal string, drawn from one shared
 * generator.
 */
using System;

public static class MathHelper
{
    private static Random rd = new Random();

    //生成随机数
    public static string getRandomValue()
    {
        int number = rd.Next(0, 65536);
        return number.ToString();
    }
}

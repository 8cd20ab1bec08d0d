using System;

public static class MathHelper
{
    //生成随机数
    public static string getRandomValue()
    {
        Random rd = new Random();
        int number = rd.Next(0, 65536);
        return number.ToString();
    }
}

/// <summary>
/// By declaration order, pop is 0 and is the default value.
/// </summary>
public enum PaiStateEnum
{
    pop,        //牌堆
    normal,     //普通牌堆
    overturn,   //翻转牌堆
}

public enum BuffEnum
{
    none,
    atk, 

    def,

    fault,

    red_atk,

    red_def,
}

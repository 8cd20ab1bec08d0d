/// <summary>
/// Outcome of a round: victory, defeat or tie.
/// </summary>
public enum RoundEnum
{
    victory, 
    defeat,
    tie,
}

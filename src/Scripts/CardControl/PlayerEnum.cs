/// <summary>
/// Identifies one of the two players: player1 or player2.
/// </summary>
public enum PlayerEnum
{
    player1, 
    player2, 
}

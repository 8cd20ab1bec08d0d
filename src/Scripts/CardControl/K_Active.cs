/// <summary>
/// Delegate type for callbacks that receive the game data and return nothing.
/// </summary>
public delegate void K_Active(GameData gamedata);

/// <summary>
/// Three game states, declared in this order: idle, playing, game over.
/// </summary>
public enum GameStates
{
	Idle,
	Playing,
	Game_Over
}

namespace jalriNor.Legion.Routers.Common
{
	/// <summary>
	/// The game-context slot of the router; the game keeps its context in GameContext itself.
	/// </summary>
	public class GameContextProvider
	{
	}
}

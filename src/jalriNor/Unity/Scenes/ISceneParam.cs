namespace jalriNor.Unity.Scenes
{
	/// <summary>
	/// Marks a parameter handed to a scene when it is loaded.
	/// </summary>
	public interface ISceneParam
	{
	}
}

using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Unity.Scenes;

namespace jalriNor.Legion.Routers.Common
{
	/// <summary>
	/// Scene loading for DoodleLegion. Keeps the parameter given for each scene by its name.
	/// </summary>
	public class SceneProvider
	{
		private Dictionary<string, ISceneParam> sceneParams = new Dictionary<string, ISceneParam>();

		public void SceneLoadAsync(string name, string title, ISceneParam param)
		{
			this.sceneParams[name] = param;
			Singleton<SceneManager>.Instance.LoadLevelAsync(name);
		}

		public bool SceneIsLoading()
		{
			return Singleton<SceneManager>.Instance.IsLoading;
		}

		public void SceneRegister(System.Action start, System.Action<float> progress, System.Action finish)
		{
			Singleton<SceneManager>.Instance.Register(start, progress, finish);
		}

		/// <summary>
		/// The parameter last given for the scene, or null.
		/// </summary>
		public T SceneGetSceneParam<T>(string name)
		where T : ISceneParam
		{
			ISceneParam param;
			this.sceneParams.TryGetValue(name, out param);
			return (T)param;
		}
	}
}

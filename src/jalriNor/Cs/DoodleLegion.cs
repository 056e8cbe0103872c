/*
 * Forwards event, UI navigation, scene and time calls to providers held by a single router, looked
 * up by string key. The class keeps no state of its own beyond that router, and each call looks
 * its provider up again instead of caching it. Scene progress reaches the game through the
 * callbacks passed to SceneRegister.
 */
using System;
using jalriNor.Legion;
using jalriNor.Legion.Routers;
using jalriNor.Legion.Routers.Common;
using jalriNor.UI;
using jalriNor.Unity.Scenes;

namespace jalriNor.Cs
{
	/// <summary>
	/// The hub the game calls for events, UI navigation, scenes, timers and time. Each call goes
	/// to the provider that the router holds under its key; RouterDefault registers the scene,
	/// event and game-context providers, the game registers the others.
	/// </summary>
	public class DoodleLegion : Singleton<DoodleLegion>
	{
		/// <summary>
		/// These strings are the only link to the providers: a provider stored under any other key
		/// is never reached by these calls.
		/// </summary>
		private const string PROVIDER_SCENE = "PROVIDER_SCENE";

		private const string PROVIDER_EVENT = "PROVIDER_EVENT";

		private const string PROVIDER_UI = "PROVIDER_UI";

		private const string PROVIDER_TIME = "PROVIDER_TIME";

		/// <summary>
		/// Created along with the instance, so every caller going through Instance shares this one
		/// router.
		/// </summary>
		private IRouter router = new RouterDefault();

		public T Get<T>()
		where T : class
		{
			// The router itself is cast with as, so asking for a type it does not implement gives
			// null rather than an exception.
			return this.router as T;
		}

		public void EventPost(object obj)
		{
			this.router.GetProvider<EventProvider>(PROVIDER_EVENT).EventPost(obj);
		}

		public void EventRegister<T>(Action<T> handler)
		{
			this.router.GetProvider<EventProvider>(PROVIDER_EVENT).EventRegister<T>(handler);
		}

		public void EventUnregister<T>(Action<T> handler)
		{
			this.router.GetProvider<EventProvider>(PROVIDER_EVENT).EventUnregister<T>(handler);
		}

		/// <summary>
		/// Moves forward to the state whose key is T's name.
		/// </summary>
		public void UINext<T>(params object[] messages)
		{
			// Only the simple type name is passed, so UINext<MainState>() targets the key
			// "MainState"; the messages go on unchanged.
			this.router.GetProvider<UIProvider>(PROVIDER_UI).UINext(typeof(T).Name, messages);
		}

		public void UILast()
		{
			this.router.GetProvider<UIProvider>(PROVIDER_UI).UILast();
		}

		public IUIState UICurrent()
		{
			return this.router.GetProvider<UIProvider>(PROVIDER_UI).UICurrent();
		}

		public void SceneLoadAsync(string name, string title = "", ISceneParam param = null)
		{
			this.router.GetProvider<SceneProvider>(PROVIDER_SCENE).SceneLoadAsync(name, title, param);
		}

		public bool SceneIsLoading()
		{
			return this.router.GetProvider<SceneProvider>(PROVIDER_SCENE).SceneIsLoading();
		}

		public void SceneRegister(Action start, Action<float> progress, Action finish)
		{
			this.router.GetProvider<SceneProvider>(PROVIDER_SCENE).SceneRegister(start, progress, finish);
		}

		public T SceneGetSceneParam<T>(string name)
		where T : ISceneParam
		{
			return this.router.GetProvider<SceneProvider>(PROVIDER_SCENE).SceneGetSceneParam<T>(name);
		}

		public TimeProvider.BgTimer GetBgTimer(string key)
		{
			return this.router.GetProvider<TimeProvider>(PROVIDER_TIME).GetBgTimer(key);
		}

		public void SetBgTimer(TimeProvider.BgTimer bgTimer)
		{
			this.router.GetProvider<TimeProvider>(PROVIDER_TIME).SetBgTimer(bgTimer);
		}

		public void SetTimeScale(float timeScale)
		{
			this.router.GetProvider<TimeProvider>(PROVIDER_TIME).SetTimeScale(timeScale);
		}

		public void SetFixedDeltaTime(float fixedDeltaTime)
		{
			this.router.GetProvider<TimeProvider>(PROVIDER_TIME).SetFixedDeltaTime(fixedDeltaTime);
		}
	}
}

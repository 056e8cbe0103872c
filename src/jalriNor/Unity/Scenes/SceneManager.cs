using System;
using System.Collections;
using UnityEngine;

namespace jalriNor.Unity.Scenes
{
	/// <summary>
	/// Loads scenes in the background and reports start, progress (0 to 1) and finish to the
	/// registered callbacks.
	/// </summary>
	public class SceneManager
	{
		private Action onStart;

		private Action<float> onProgress;

		private Action onFinish;

		private MonoBehaviour runner;

		public bool IsLoading { get; private set; }

		public void Register(Action start, Action<float> progress, Action finish)
		{
			this.onStart += start;
			this.onProgress += progress;
			this.onFinish += finish;
		}

		/// <summary>
		/// Start is called before the load begins, finish once the new scene is loaded (its
		/// objects are awake by then).
		/// </summary>
		public void LoadLevelAsync(string name)
		{
			this.IsLoading = true;
			if (this.onStart != null)
			{
				this.onStart();
			}
			// The load is watched from an object of its own rather than from Handler: the scene
			// that starts the first load may have no Handler, and one made for it would outlive
			// the loaded scene's own.
			if (this.runner == null)
			{
				GameObject gameObject = new GameObject("SceneManager");
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
				this.runner = gameObject.AddComponent<Runner>();
			}
			this.runner.StartCoroutine(this.LoadLevelC(Application.LoadLevelAsync(name)));
		}

		private IEnumerator LoadLevelC(AsyncOperation operation)
		{
			while (!operation.isDone)
			{
				if (this.onProgress != null)
				{
					this.onProgress(operation.progress);
				}
				yield return null;
			}
			if (this.onProgress != null)
			{
				this.onProgress(1f);
			}
			this.IsLoading = false;
			if (this.onFinish != null)
			{
				this.onFinish();
			}
		}

		private class Runner : MonoBehaviour
		{
		}
	}
}

using System;
using UnityEngine;
using jalriNor.Legion;
using jalriNor.UI;
using jalriNor.Unity;

namespace Player
{
	/// <summary>
	/// The scenes that the engine's editor would hold: each builder makes the scene's objects with
	/// their fields set, then activates them so that Awake sees those fields, as Unity does.
	/// </summary>
	public static class Scenes
	{
		public const string FIRST = "Start";

		/// <summary>The sound names that the game plays; one AudioSource each.</summary>
		public static readonly string[] SOUNDS = { "btn", "cheer1", "cheer2", "coin", "coins_drop", "cut_right", "cut_wrong", "flip", "fruit", "slot" };

		public static void Register()
		{
			EngineLoop.RegisterScene(FIRST, () => Make<TestLoading>("TestLoading").gameObject.SetActive(true));
			EngineLoop.RegisterScene("Loading", BuildLoading);
			EngineLoop.RegisterScene("Main", BuildMain);
		}

		static T Make<T>(string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			return go.AddComponent<T>();
		}

		static void BuildLoading()
		{
			Handler handler = Make<Handler>("Handler");
			NGUIManager nguiManager = Make<NGUIManager>("NGUIManager");
			TimeProvider timeProvider = Make<TimeProvider>("TimeProvider");
			ObjectPoolProvider objectPoolProvider = Make<ObjectPoolProvider>("ObjectPoolProvider");
			SoundManager soundManager = Make<SoundManager>("SoundManager");
			foreach (string sound in SOUNDS)
			{
				GameObject source = new GameObject(sound);
				source.transform.parent = soundManager.transform;
				AudioSource audioSource = source.AddComponent<AudioSource>();
				audioSource.clip = new AudioClip(sound, 0.5f);
				soundManager.audioSources.Add(audioSource);
			}
			// The game's listeners sit on the framework's handler objects, which are kept across
			// scene loads.
			Component[] others = { Make<UnityHandler>("UnityHandler"), Make<UIActionHandler>("UIActionHandler") };
			others[0].gameObject.AddComponent<KnifeUnityHandler>();
			others[1].gameObject.AddComponent<UISoundHandler>();
			Global global = Make<Global>("Global");
			global.handler = handler;
			global.nguiManager = nguiManager;
			global.timeProvider = timeProvider;
			global.objectPoolProvider = objectPoolProvider;
			Component[] ordered = { handler, nguiManager, timeProvider, objectPoolProvider, soundManager };
			foreach (Component c in ordered) c.gameObject.SetActive(true);
			foreach (Component c in others) c.gameObject.SetActive(true);
			global.gameObject.SetActive(true);
		}

		static void BuildMain()
		{
			CameraManager cameraManager = Make<CameraManager>("CameraManager");
			// The camera is on the manager's own object: each mode sets that pose on start, and shakes
			// and moves go to the same transform (flip's pose first).
			cameraManager.transform.position = new Vector3(0f, 1.04512f, -7.420874f);
			cameraManager._camera = cameraManager.gameObject.AddComponent<Camera>();
			cameraManager._camera.fieldOfView = 20f;
			cameraManager.gameObject.SetActive(true);
			Make<GameManager>("GameManager").gameObject.SetActive(true);
		}
	}
}

/*
 * Wraps the third mini-game for the shared game flow. The scene prefab is instantiated once, its
 * GameThreeManager is initialized and hidden, and the manager's input becomes this game's input.
 * Starting places the camera and restarts the manager. Scoring records the best fruit-slice score
 * and stops input.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Legion.Routers.Common;

public class GameThree : AbsGame
{
	private GameObject gameThree;
	private GameThreeManager _gameThreeManager;

	public override void OnInit()
	{
		base.OnInit();
		if (gameThree == null)
		{
			gameThree = ResourcesProvider.Instantiate<GameObject>("Dranolio/GameThree");
		}

		_gameThreeManager = gameThree.GetComponent<GameThreeManager>();
		if (_gameThreeManager)
		{
			_gameThreeManager.OnInit();
			_gameThreeManager.gameObject.SetActiveRecursively(false);

			input = _gameThreeManager.input;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		_gameThreeManager.gameObject.SetActiveRecursively(false);
	}

	public override void OnStart()
	{
		base.OnStart();

		SingletonScript<CameraManager>.Instance.transform.position = new Vector3(0, 1.1f, -10.27843f);
		SingletonScript<CameraManager>.Instance.transform.eulerAngles = new Vector3(0, 0, 0);
		SingletonScript<CameraManager>.Instance._camera.fieldOfView = 16;

		_gameThreeManager.gameObject.SetActiveRecursively(true);
		_gameThreeManager.OnStart();
	}

	public override void OnFail()
	{
		base.OnFail();
		// A fail immediately restarts the round through OnStart.
		OnStart();
	}

	public override void OnSaveMe()
	{
		base.OnSaveMe();
		_gameThreeManager.OnSaveMe();
	}

	public override void OnScore(int score)
	{
		base.OnScore(score);
		
		_gameThreeManager.OnScore(score);

		// Keeps the larger of the stored best and the current score.
		Singleton<GameContext>.Instance.st_max_score_fruits_slice = Mathf.Max(Singleton<GameContext>.Instance.st_max_score_fruits_slice, Singleton<GameContext>.Instance.og_score);
		input.enabled = false;
	}
}

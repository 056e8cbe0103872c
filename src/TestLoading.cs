/*
 * Starts an asynchronous load of the Loading scene from Start.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Unity.Scenes;

public class TestLoading : MonoBehaviour
{
	void Start()
	{
		Singleton<SceneManager>.Instance.LoadLevelAsync("Loading");
	}
}

/*
 * Debug helper that builds a scene parameter from a scene name; only "Playing" is mapped, and any
 * other name gives null.
 */
using UnityEngine;
using jalriNor.Unity.Scenes;

public class GameSceneParam : ISceneParam
{
    public static T GetSceneParamDebug<T>(string sceneName)where T:ISceneParam
    {
        ISceneParam sceneParam=null;
        switch(sceneName){
			case "Playing":
				PlayingSceneParam playingSceneParam = new PlayingSceneParam();
                sceneParam = playingSceneParam;
				break;
		}
        return (T)sceneParam;
    }
}

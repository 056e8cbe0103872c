/*
 * Scene parameter type that GameSceneParam creates for "Playing"; it adds nothing of its own.
 */
using UnityEngine;
using jalriNor.Unity.Scenes;

public class PlayingSceneParam : GameSceneParam
{

}

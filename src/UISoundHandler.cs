/*
 * Plays the btn sound effect for every UI action reported by UIActionHandler, whichever object
 * raised it. It subscribes in Start and unsubscribes in OnDestroy, and the handler always returns
 * false.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Unity;

public class UISoundHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SingletonScript<UIActionHandler>.Instance.onHandleAction += OnHandleAction;
	}

	void OnDestroy () {
        SingletonScript<UIActionHandler>.Instance.onHandleAction -= OnHandleAction;
	}

    bool OnHandleAction(jalriNor.UI.UIAction uiAction, string actionValue, jalriNor.UI.UIEvent uiEvent)
    {
        switch (uiEvent.gameObject.name)
        {
            default:
                SingletonScript<SoundManager>.Instance.PlayEffect("btn");
                break;
        }
        return false;
    }
}

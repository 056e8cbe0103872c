/*
 * Turns touch gestures into knife throws. Awake loads a knife under this object. Finger events act
 * only while the component is enabled and the current UI state is a PlayingState, and each one is
 * posted to DoodleLegion. A finger-down stores the start point, and a finger-up passes the start
 * and end screen positions to OnThrow, which subclasses override to launch the knife. A coroutine
 * shows a swipe hint if nothing is touched for a few seconds.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.Legion;

public abstract class AbsInput : AbsItem
{
	public AbsKnife knife;
	public GameObject knifeGo;

	public PlayingState playingState;

	public bool touched;

	protected AbsInput()
	{
	}

	#region implemented abstract members of AbsItem

	public override void Awake ()
	{
		base.Awake ();
		// LoadKnife starts the tutorial coroutine before playingState is set on the next line;
		// this works because the coroutine reads playingState only after its delays.
		LoadKnife();
		playingState = SingletonScript<NGUIManager>.Instance.GetState<PlayingState>();
	}
	#endregion
	
	void Update()
	{
		
	}

	public Vector2 fingerDownPosition;
	public Vector2 fingerUpPosition;

	void OnEnable()
	{
		// Sentinel for "no finger-down yet": OnFingerUp still posts the event but skips the throw
		// while either coordinate is below -10, so a release without a recorded press cannot
		// throw.
		fingerDownPosition = new Vector2(-100, -100);
	}

	public virtual void LoadKnife()
	{
		if(knife != null)
		{
			Destroy(knife.gameObject);
		}
		knife = GameManager.LoadKnife();
		knifeGo = knife.gameObject;
		knifeGo.transform.parent = this.transform;
		ShowTutorial();
	}

	public virtual void ShowTutorial()
	{
		SingletonScript<Handler>.Instance.StartCoroutine(ShowTutorialC());
	}

	public virtual IEnumerator ShowTutorialC()
	{
		yield return new WaitForSeconds(0.1f);

		touched = false;
		yield return new WaitForSeconds(5f);
		// The coroutine runs on Handler, not on this component, so it checks enabled itself before
		// showing the hint.
		if(!touched && enabled && playingState == SingletonScript<NGUIManager>.Instance.CurrentState)
		{
			playingState.ShowTutorial(new Vector2(0.5f, 0.2f), new Vector2(0.5f, 0.7f));
		}
	}

	public virtual void OnSwipe(SwipeGesture gesture)
	{
	}

	public virtual void OnFingerDown (FingerDownEvent e)
	{
		touched = true;
		if(enabled && SingletonScript<NGUIManager>.Instance.CurrentState is PlayingState)
		{
			fingerDownPosition = e.Position;
			Singleton<DoodleLegion>.Instance.EventPost(e);
			playingState.HideTutorial();
		}
	}
	
	public virtual void OnFingerMove (FingerMotionEvent e)
	{
		touched = true;
		if(enabled && SingletonScript<NGUIManager>.Instance.CurrentState is PlayingState)
		{
			fingerUpPosition = e.Position;
			Singleton<DoodleLegion>.Instance.EventPost(e);
		}
	}
	
	public virtual void OnFingerUp (FingerUpEvent e)
	{
		touched = true;
		if(enabled && SingletonScript<NGUIManager>.Instance.CurrentState is PlayingState)
		{
			Singleton<DoodleLegion>.Instance.EventPost(e);
			if(fingerDownPosition.x < -10 || fingerDownPosition.y < -10) return;
			
			fingerUpPosition = e.Position;

			knife._rigidbody.useGravity = true;

			OnThrow(fingerDownPosition, fingerUpPosition);
		}
	}

	public virtual void OnThrow(Vector2 screenFrom, Vector2 screenTo)
	{
		
	}
}

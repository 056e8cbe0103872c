/*
 * Drives the in-game HUD panel. Init builds two component holders, looks up the sprites, labels
 * and tweens the panel animates, and subscribes to GameContext key-value changes and DoodleLegion
 * events. Score, best-score and success-count changes all arrive through OnScore, which updates
 * labels and plays stretch tweens. Gold pickups and knife rotations fly a widget from the object's
 * clamped screen position toward a fixed end point. Finger down, motion and up events draw a touch
 * trail whose move sprite is rotated and stretched between the press point and the current point.
 * Transient widgets hide themselves through Handler.HandleDelay callbacks timed to their tween
 * durations, and Reset returns the panel to its hidden, freshly labelled state.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Unity.GameObjects;
using jalriNor.Unity;
using jalriNor.UI;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using System.Collections;
using System.Collections.Generic;

public class PlayingState : AbsNGUIPanelState
{
	public TopBarHolder topBarHolder;
	public NGUICompHolder uiHolder;
	
	public UISprite fingerDown;
	public UISprite fingerUp;
	public UISprite fingerMove;
	
	public UIAnchor upAnchor;
	public UIAnchor moveAnchor;
	public UIStretch moveStretch;
	
	public UISprite finger;
	public TweenAnchor fingerTween;
	
	public TweenAnchor goldTween;
	
	public UILabel scoreRateLabel;
	public UILabel scoreLabel;
	public UILabel scoreMaxLabel;
	public UISprite smile;
	public UILabel addScoreLabel;
	public TweenStretchRelative addScoreTween;
	public TweenStretchRelative scoreTween;
	public TweenStretchRelative scoreMaxTween;
	public TweenStretchRelative smileTween;
	public TweenStretchRelative scoreRateTween;
	
	public TweenAnchor rotateAnchorTween;
	public UILabel rotateRate;
	public TweenRotation rotateTween;
	
	public UISprite successCount;
	
	public UITexture guideTex;
	
	public override void Init ()
	{
		topBarHolder = AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f),new Vector2(1.058333f, 0.0825f))) as TopBarHolder;
		
		uiHolder = AddCompHolder(new NGUICompHolder("playingpanel", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f)));
		
		// Every key registered here is unregistered in Destroy with the same handler, so adding a
		// key in one place needs the matching line in the other. All six keys share OnScore, which
		// dispatches on the key string.
		Singleton<GameContext>.Instance.RegisterKvListener<int>("og_score", OnScore);
		
		Singleton<GameContext>.Instance.RegisterKvListener<int>("ST_MAX_SCORE_JUMP", OnScore);
		Singleton<GameContext>.Instance.RegisterKvListener<int>("ST_MAX_SCORE_FRUITS_SHOOT", OnScore);
		Singleton<GameContext>.Instance.RegisterKvListener<int>("ST_MAX_SCORE_FRUITS_SLICE", OnScore);
		Singleton<GameContext>.Instance.RegisterKvListener<int>("ST_MAX_SCORE_FLIP", OnScore);
		
		Singleton<GameContext>.Instance.RegisterKvListener<int>("OG_SUCCESS_COUNT", OnScore);
		
		Singleton<DoodleLegion>.Instance.EventRegister<FingerDownEvent>(OnFingerDown);
		Singleton<DoodleLegion>.Instance.EventRegister<FingerMotionEvent>(OnFingerMove);
		Singleton<DoodleLegion>.Instance.EventRegister<FingerUpEvent>(OnFingerUp);
		
		Singleton<DoodleLegion>.Instance.EventRegister<GoldItem>(OnGoldItem);
		Singleton<DoodleLegion>.Instance.EventRegister<AbsScoreItem>(OnScoreItem);
		
		// These lookups search uiHolder's hierarchy by path name, so they must come after the
		// holder is created. The anchor and stretch components fetched here are the ones
		// OnFingerMove changes on every motion event.
		fingerDown = uiHolder.GetComponent<UISprite>("finger_down");
		fingerUp = uiHolder.GetComponent<UISprite>("finger_up");
		fingerMove = uiHolder.GetComponent<UISprite>("finger_move");
		
		upAnchor = fingerUp.GetComponent<UIAnchor>();
		moveAnchor = fingerMove.GetComponent<UIAnchor>();
		moveStretch = fingerMove.GetComponent<UIStretch>();
		
		finger = uiHolder.GetComponent<UISprite>("finger");
		fingerTween = uiHolder.GetComponent<TweenAnchor>("finger");
		
		goldTween = uiHolder.GetComponent<TweenAnchor>("playing_gold");
		
		scoreLabel = uiHolder.GetComponent<UILabel>("playing_score");
		scoreMaxLabel = uiHolder.GetComponent<UILabel>("playing_num_best");
		addScoreLabel = uiHolder.GetComponent<UILabel>("playing_score_add");
		scoreRateLabel = uiHolder.GetComponent<UILabel>("playing_score_rate");
		
		// The add-score tween uses plain GetComponent, which yields null if the object has none,
		// while the other three use GetComponentOrNew.
		addScoreTween = addScoreLabel.gameObject.GetComponent<TweenStretchRelative>();
		scoreTween = scoreLabel.gameObject.GetComponentOrNew<TweenStretchRelative>();
		scoreMaxTween = scoreMaxLabel.gameObject.GetComponentOrNew<TweenStretchRelative>();
		scoreRateTween = scoreRateLabel.gameObject.GetComponentOrNew<TweenStretchRelative>();
		
		smile = uiHolder.GetComponent<UISprite>("smile");
		smileTween = uiHolder.GetComponent<TweenStretchRelative>("smile");
		
		rotateAnchorTween = uiHolder.GetComponent<TweenAnchor>("playing_rotate");
		rotateRate = uiHolder.GetComponent<UILabel>("playing_rotate/playing_rotate_num");
		rotateTween = uiHolder.GetComponent<TweenRotation>("playing_rotate/playing_rotate_icon");
		
		successCount = uiHolder.GetComponent<UISprite>("success_fg");
		
		guideTex = uiHolder.GetComponent<UITexture>("guide");

	}

	public override void Destroy ()
	{
		// Base teardown runs first. Then each listener and event handler added in Init is removed,
		// so no later callback touches this panel's widgets.
		base.Destroy();
		
		Singleton<GameContext>.Instance.UnregisterKvListener<int>("og_score", OnScore);
		
		Singleton<GameContext>.Instance.UnregisterKvListener<int>("ST_MAX_SCORE_JUMP", OnScore);
		Singleton<GameContext>.Instance.UnregisterKvListener<int>("ST_MAX_SCORE_FRUITS_SHOOT", OnScore);
		Singleton<GameContext>.Instance.UnregisterKvListener<int>("ST_MAX_SCORE_FRUITS_SLICE", OnScore);
		Singleton<GameContext>.Instance.UnregisterKvListener<int>("ST_MAX_SCORE_FLIP", OnScore);
		
		Singleton<GameContext>.Instance.UnregisterKvListener<int>("OG_SUCCESS_COUNT", OnScore);
		
		Singleton<DoodleLegion>.Instance.EventUnregister<FingerDownEvent>(OnFingerDown);
		Singleton<DoodleLegion>.Instance.EventUnregister<FingerMotionEvent>(OnFingerMove);
		Singleton<DoodleLegion>.Instance.EventUnregister<FingerUpEvent>(OnFingerUp);
		
		Singleton<DoodleLegion>.Instance.EventUnregister<GoldItem>(OnGoldItem);
		Singleton<DoodleLegion>.Instance.EventUnregister<AbsScoreItem>(OnScoreItem);
	}
	
	void OnGoldItem(GoldItem goldItem)
	{
		// The world position is converted to screen pixels, divided by the screen size to get 0..1
		// fractions, then clamped to [0.1, 0.9]. For example, a pickup at pixel x 20 on a 400-wide
		// screen gives 0.05, which is clamped to 0.1.
		Vector2 position = SingletonScript<CameraManager>.Instance.WorldToScreenPoint(goldItem._transform.position);
		position.x /= Screen.width;
		position.y /= Screen.height;
		
		position.x = Mathf.Min(0.9f, Mathf.Max(0.1f, position.x));
		position.y = Mathf.Min(0.9f, Mathf.Max(0.1f, position.y));
			
		// (0.95, 0.95) is the fixed end point of every gold flight, and the item's goldCount
		// becomes the label text.
		ShowGold(position, new Vector2(0.95f, 0.95f), goldItem.goldCount);
	}
	
	void OnScoreItem(AbsScoreItem scoreItem)
	{
	}
	
	public void ShowRotate(AbsKnife knife)
	{
		// Uses the same projection as OnGoldItem, but x is shifted right by 0.1 before clamping. A
		// knife at x fraction 0.85 becomes 0.95 and is then clamped to 0.9.
		Vector2 position = SingletonScript<CameraManager>.Instance.WorldToScreenPoint(knife._transform.position);
		position.x /= Screen.width;
		position.y /= Screen.height;
		
		position.x = Mathf.Min(0.9f, Mathf.Max(0.1f, position.x + 0.1f));
		position.y = Mathf.Min(0.9f, Mathf.Max(0.1f, position.y));
			
		// The displayed rate is double the knife's score_rate, so a score_rate of 3 shows 6.
		ShowRotate(position, new Vector2(0.95f, 0.85f), knife.knifeInfo.score_rate * 2);
	}
	
	public void ShowRotate(Vector2 from, Vector2 to, int scoreRate)
	{
		// Endpoints are assigned first, then the tween is rewound and played forward, so a
		// repeated call restarts the flight from the new origin.
		rotateAnchorTween.from = from;
		rotateAnchorTween.to = to;
		rotateAnchorTween.enabled = true;
		
		rotateAnchorTween.ResetToBeginning();
		rotateAnchorTween.PlayForward();
		
		rotateTween.enabled = true;
		rotateTween.ResetToBeginning();
		rotateTween.PlayForward();
		
		rotateRate.text = scoreRate.ToString();
		
		// Activating the object makes the widget visible. The delayed callback disables both
		// tweens and deactivates the object once rotateAnchorTween.duration has elapsed.
		rotateAnchorTween.gameObject.SetActiveRecursively(true);
		
		SingletonScript<Handler>.Instance.HandleDelay(()=>
		{
			rotateAnchorTween.enabled = false;
			rotateTween.enabled = false;
			
			rotateAnchorTween.gameObject.SetActiveRecursively(false);
		}, rotateAnchorTween.duration, true);
	}

	public void ShowTutorial(Vector2 from, Vector3 to)
	{
		// Enables the guide finger sprite and restarts its anchor tween between the given points.
		// HideTutorial clears both flags again.
		finger.enabled = true;
		fingerTween.from = from;
		fingerTween.to = to;
		fingerTween.ResetToBeginning();
		fingerTween.enabled = true;
	}
	
	public void HideTutorial() {
		finger.enabled = false;
		fingerTween.enabled = false;
	}
	
	public void ShowScoreRate(Vector2 relativeOffset, int score)
	{
		// While the label is still showing from an earlier call, scores accumulate into lastScore
		// instead of restarting. For example, +10 followed by +5 within the tween's duration reads
		// "Score + 15". The anchor keeps the first call's offset, and the hide timer is not
		// extended.
		if(scoreRateLabel.enabled) {
			lastScore += score;
			scoreRateLabel.text = "Score + "+lastScore;
		}
		else {
			// This is the first call of a burst. It positions the label, shows it, and schedules a
			// hide that also zeroes lastScore, which ends the accumulation window.
			lastScore = score;
			scoreRateLabel.GetComponent<UIAnchor>().relativeOffset = relativeOffset;
			scoreRateLabel.text = "Score + "+lastScore;
			scoreRateLabel.enabled = true;
			scoreRateTween.enabled = true;

			scoreRateTween.ResetToBeginning();
			scoreRateTween.PlayForward();
			
			SingletonScript<Handler>.Instance.HandleDelay(()=>{
				scoreRateLabel.enabled = false;
				scoreRateTween.enabled = false;
				lastScore = 0;
			}, scoreRateTween.duration, true);
		}
	}
	
	/// <summary>
	/// Running total shown by scoreRateLabel. It is nonzero only while the label is visible.
	/// </summary>
	int lastScore;
	
	public void ShowGold(Vector2 from, Vector2 to, int count)
	{
		goldTween.from = from;
		goldTween.to = to;
		goldTween.enabled = true;
		
		goldTween.ResetToBeginning();
		goldTween.PlayForward();
		goldTween.gameObject.SetActiveRecursively(true);
		// The count label is looked up by child name on every call and receives the raw gold
		// count.
		goldTween.transform.Find("playing_num_gold").GetComponent<UILabel>().text = count.ToString();
		
		// Hiding after goldTween.duration returns the widget to the same inactive state that Reset
		// sets.
		SingletonScript<Handler>.Instance.HandleDelay(()=>{
			goldTween.gameObject.SetActiveRecursively(false);
		}, goldTween.duration, true);
	}
	
	public virtual void OnFingerDown(FingerDownEvent e)
	{
		// The three trail sprites become visible only after a 0.02 s delay, while their anchors
		// are moved immediately below.
		SingletonScript<Handler>.Instance.HandleDelay(()=>{
			fingerDown.enabled = true;
			fingerUp.enabled = true;
			fingerMove.enabled = true;
		}, 0.02f, true);
		
		// The pixel position divided by the screen size gives each anchor's 0..1 relative offset,
		// so all three sprites start at the press point.
		fingerDown.GetComponent<UIAnchor>().relativeOffset = new Vector2(e.Position.x/Screen.width, e.Position.y/Screen.height);
		fingerMove.GetComponent<UIAnchor>().relativeOffset = new Vector2(e.Position.x/Screen.width, e.Position.y/Screen.height);
		fingerUp.GetComponent<UIAnchor>().relativeOffset = new Vector2(e.Position.x/Screen.width, e.Position.y/Screen.height);
		
		// downPosition stays in pixels, and OnFingerMove measures the drag vector from it.
		downPosition = e.Position;
		
		// A zero relative size collapses the stretched move sprite until the first motion event
		// sets a length.
		moveStretch.relativeSize = new Vector2(0.0f, 0.0f);
	}
	
	Vector2 downPosition;
	
	public virtual void OnFingerMove(FingerMotionEvent e)
	{
		var currentPosition = e.Position;
		var dis = currentPosition - downPosition;
		
		// A near-zero vertical drag is replaced by 1 so that Atan never divides by zero. The
		// modified dis.y also feeds the magnitude used for the stretch below.
		if(Mathf.Abs(dis.y) < 0.1f)
			dis.y = 1f;
		var addy1 = dis.y > 0f;
		// Atan(dx/dy) gives the angle from vertical in degrees, within (-90, 90), and the branch
		// extends it to a full turn. A drag of (0, 100) gives 0, (100, 100) gives -45, (0, -100)
		// gives 180, and (100, -100) gives 180 - (-45) = 225.
		var radRotate = Mathf.Atan(dis.x/dis.y)*180f/Mathf.PI;
		
		if(addy1) {
			radRotate = radRotate*-1f;
		}
		else {
				radRotate = 180f - radRotate;
		}

		
		fingerMove.transform.eulerAngles = new Vector3(0f, 0f, radRotate);
		
		// The up sprite follows the current finger point, while the down sprite stays at the press
		// point.
		upAnchor.relativeOffset = new Vector2(currentPosition.x / Screen.width, currentPosition.y / Screen.height);
		
			
		// The width is a fixed 0.1, and the length is the drag distance as a fraction of screen
		// height. For example, a 200-pixel drag on an 800-pixel-tall screen gives 0.25.
		moveStretch.relativeSize = new Vector2(0.1f, dis.magnitude/Screen.height);
	}
	
	public virtual void OnFingerUp(FingerUpEvent e)
	{
		// Releasing the finger also hides the guide texture that Reset may have shown.
		guideTex.enabled = false;
		fingerDown.enabled = false;
		fingerUp.enabled = false;
		fingerMove.enabled = false;
	}
	
	/// <summary>
	/// Counts the og_score updates received. It is used only to pace the cheer and smile.
	/// </summary>
	int scoreCount = 0;
	void OnScore(string key, int oldValue, int newValue, params object[] messages)
	{
		switch(key)
		{
		case "OG_SUCCESS_COUNT":
		{
			// Reads the context's og_success_count rather than newValue and takes it modulo
			// successMode, so the bar fills and then wraps. With successMode 5, a count of 7 gives
			// 2 and a fillAmount of 0.4.
			var successCountValue = Singleton<GameContext>.Instance.og_success_count % SingletonScript<GameManager>.Instance.successMode;
			successCount.fillAmount = successCountValue*1f/SingletonScript<GameManager>.Instance.successMode;
		}
		break;
		case "og_score":
		{
			// Every score change, up or down, refreshes the label and replays the pulse tween.
			scoreLabel.text = newValue.ToString();
			scoreTween.enabled = true;
			scoreTween.ResetToBeginning();
			scoreTween.PlayForward();
			
			scoreCount++;
			// Integer Random.Range excludes its upper bound, so the divisor is 2, 3 or 4, drawn
			// anew on each update. A positive score with scoreCount divisible by that divisor
			// plays one of two cheer sounds with equal odds.
			var scoreToSmile = UnityEngine.Random.Range(2, 5);
			if(scoreCount%scoreToSmile == 0 && newValue > 0)
			{
				if(UnityEngine.Random.value > 0.5f)
					SingletonScript<SoundManager>.Instance.PlayEffect("cheer1");
				else
					SingletonScript<SoundManager>.Instance.PlayEffect("cheer2");
				// The smile animation runs only when SysInfoManager reports a high system level,
				// and it is hidden after the tween's duration.
				if(SysInfoManager.IsSysLevelHigh) {
					smile.enabled = true;
					smileTween.enabled = true;
					smileTween.ResetToBeginning();
					smileTween.PlayForward();
					SingletonScript<Handler>.Instance.HandleDelay(()=>{
						smile.enabled = false;
					}, smileTween.duration, true);
				}
			}
			
			// Only increases show the floating "Score +" label. It is placed at the current game's
			// knife using the same clamp as gold pickups and receives the increment, not the
			// total.
			if(newValue > oldValue){
				Vector2 position = SingletonScript<CameraManager>.Instance.WorldToScreenPoint(SingletonScript<GameManager>.Instance.currentGame.input.knife._transform.position);
				position.x /= Screen.width;
				position.y /= Screen.height;
				
				position.x = Mathf.Min(0.9f, Mathf.Max(0.1f, position.x));
				position.y = Mathf.Min(0.9f, Mathf.Max(0.1f, position.y));
				ShowScoreRate(position, newValue-oldValue);
			}
		}
		break;
		case "ST_MAX_SCORE_JUMP":
		{
			// Best-score keys apply only when the running game matches. The jump and shoot keys
			// always refresh the label and pulse only on an increase, while the slice and flip
			// keys change the label only on an increase.
			if(SingletonScript<GameManager>.Instance.currentGame is JumpGame)
			{
				scoreMaxLabel.text = newValue.ToString();
				if(newValue > oldValue){
					scoreMaxTween.enabled = true;
					scoreMaxTween.ResetToBeginning();
					scoreMaxTween.PlayForward();
				}
			}
		}
		break;
		case "ST_MAX_SCORE_FRUITS_SHOOT":
		{
			if(SingletonScript<GameManager>.Instance.currentGame is ShootFruitsGame)
			{
				scoreMaxLabel.text = newValue.ToString();
				if(newValue > oldValue){
					scoreMaxTween.enabled = true;
					scoreMaxTween.ResetToBeginning();
					scoreMaxTween.PlayForward();
				}
			}
		}
		break;
		case "ST_MAX_SCORE_FRUITS_SLICE":
		{
			if(SingletonScript<GameManager>.Instance.currentGame is GameThree)
			{
				if(newValue > oldValue)
				{
					scoreMaxLabel.text = newValue.ToString();
					scoreMaxTween.enabled = true;
					scoreMaxTween.ResetToBeginning();
					scoreMaxTween.PlayForward();
				}
			}
		}
		break;
		case "ST_MAX_SCORE_FLIP":
		{
			if(SingletonScript<GameManager>.Instance.currentGame is FlipGame)
			{
				if(newValue > oldValue)
				{
					scoreMaxLabel.text = newValue.ToString();
					scoreMaxTween.enabled = true;
					scoreMaxTween.ResetToBeginning();
					scoreMaxTween.PlayForward();
				}
			}
		}
		break;
		}
	}
	
	
	public override void Reset(params object[] messages)
	{
		// Holders are reset first, then every transient widget is hidden so the panel opens in a
		// known state.
		topBarHolder.Reset(messages);
		uiHolder.Reset(messages);
		
		finger.enabled = false;
		fingerDown.enabled = false;
		fingerUp.enabled = false;
		fingerMove.enabled = false;
		
		guideTex.enabled = false;
		
		rotateAnchorTween.gameObject.SetActiveRecursively(false);
		goldTween.gameObject.SetActiveRecursively(false);
		
		DoodlePlatform.HideFeatureview();
		
		// Labels are filled straight from the context. The best score comes from the key that
		// matches the current game type, and when no listed type matches, the best label keeps its
		// old text.
		scoreLabel.text = Singleton<GameContext>.Instance.og_score.ToString();
		
		if(SingletonScript<GameManager>.Instance.currentGame is JumpGame)
		{
			scoreMaxLabel.text = Singleton<GameContext>.Instance.st_max_score_jump.ToString();
		}
		else if(SingletonScript<GameManager>.Instance.currentGame is ShootFruitsGame)
		{
			scoreMaxLabel.text = Singleton<GameContext>.Instance.st_max_score_fruits_shoot.ToString();
		}
		else if(SingletonScript<GameManager>.Instance.currentGame is GameThree)
		{
			scoreMaxLabel.text = Singleton<GameContext>.Instance.st_max_score_fruits_slice.ToString();
		}
		else if(SingletonScript<GameManager>.Instance.currentGame is FlipGame)
		{
			scoreMaxLabel.text = Singleton<GameContext>.Instance.st_max_score_flip.ToString();
		}
		
		goldTween.gameObject.SetActiveRecursively(false);
		addScoreLabel.text = string.Empty;
		
		// After 0.1 s the guide texture is shown only for FlipGame, and only once. The TMP_GUIDE
		// preference is set to true when the guide is first shown, so later resets hide it.
		SingletonScript<Handler>.Instance.HandleDelay(()=>{
			if(SingletonScript<GameManager>.Instance.currentGame is FlipGame && !Singleton<GameContext>.Instance.GetKvPref<bool>("TMP_GUIDE"))
			{
				guideTex.enabled = true;
				Singleton<GameContext>.Instance.SetKvPref("TMP_GUIDE", true);
			}
			else
			{
				guideTex.enabled = false;
			}
		}, 0.1f, true);
	}

	/// <summary>
	/// Back returns to the previous UI state via UILast, and the add button pushes ShopState.
	/// </summary>
	public override void OnClick (GameObject go)
	{
		switch (go.name)
		{
		case "playing_back":
		{
			Singleton<DoodleLegion>.Instance.UILast ();
		}
		break;
		case "playing_addbutton":
		{
			Singleton<DoodleLegion>.Instance.UINext<ShopState>();
		}
		break;
		}
	}
	
	public override void OnDrag (GameObject go, Vector2 delta)
	{
	}
	
	public override void OnPress (GameObject go, bool pressed)
	{
	}
	
	public override void OnHover (GameObject go, bool isOver)
	{
	}
	
	public override IEnumerator PopIn(IUIState state, params object[] messages)
	{
		// Except in GameThree, game input is disabled here, and a delayed callback re-enables it
		// 0.1 s later, before the base transition starts.
		if(!(SingletonScript<GameManager>.Instance.currentGame is GameThree))
		{
			SingletonScript<GameManager>.Instance.currentGame.input.enabled = false;
			
			SingletonScript<Handler>.Instance.HandleDelay(()=>{
				SingletonScript<GameManager>.Instance.currentGame.input.enabled = true;
			}, 0.1f, true);
		}			
		
		// The base coroutine is driven by hand with MoveNext, and each yielded value is passed on,
		// so the caller's coroutine runner sees the base transition's steps unchanged.
		var coroutine = base.PopIn(state, messages);
		while(coroutine.MoveNext())
			yield return coroutine.Current;
	}
	
	public override IEnumerator PushIn(IUIState state, params object[] messages)
	{
		
		// Applies the same input pause as PopIn when the panel is pushed.
		if(!(SingletonScript<GameManager>.Instance.currentGame is GameThree))
		{
			SingletonScript<GameManager>.Instance.currentGame.input.enabled = false;
			
			SingletonScript<Handler>.Instance.HandleDelay(()=>{
				SingletonScript<GameManager>.Instance.currentGame.input.enabled = true;
			}, 0.1f, true);
		}			
		
		var coroutine = base.PushIn(state, messages);
		while(coroutine.MoveNext())
			yield return coroutine.Current;
	}
	
	public override IEnumerator PopOut(IUIState state, params object[] messages)
	{
		if(state is MainState)
		{
			// Leaving for MainState converts the round's score to gold by integer division. A
			// score of 57 passes 5 to UpdateItemInfo for the gold item, and other targets pass
			// nothing.
			var goldCount = Singleton<GameContext>.Instance.og_score/10;
			GameData.Instance.UpdateItemInfo(GameData.ID_GOLD, goldCount);
		}
		var coroutine = base.PopOut(state, messages);
		while(coroutine.MoveNext())
			yield return coroutine.Current;
	}
	
	public override IUIState LastState {
		get {
			// The getter always returns MainState regardless of what was stored, while the setter
			// still forwards to the base.
			return SingletonScript<NGUIManager>.Instance.GetState<MainState>();
		}
		set {
			base.LastState = value;
		}
	}
}

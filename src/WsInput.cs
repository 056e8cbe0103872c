/*
 * Turns an upward finger swipe into a knife throw for the third game. Swipe direction and length
 * become the knife rigidbody's velocity and spin. Input then switches itself off, and a coroutine
 * marks the knife as flung shortly afterward. A separate coroutine shows a drag hint when the
 * player has not touched the screen for a while.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 點擊刀片開銷前拋出刀片
/// </summary>
public class WsInput : AbsInput
{
	public GameThreeManager	gameManager;		//Reference
	public WsKnife			wsKnife;			//Reference Knife script
	public float			velocityScale = 0.1f;
	public float			angularSpeed = 1f;
	public float			minSpeed = 4f, maxSpeed = 7f;

	public override void Awake ()
	{
		base.Awake ();
		//置入檢測元件
		InstallFingerEventDetector();
		// The knife gets its own WsKnife carrying the manager reference. LoadKnife repeats this
		// wiring after the base reload.
		knifeGo.AddComponent<WsKnife>();
		wsKnife = knifeGo.GetComponent<WsKnife>();
		wsKnife.gameManager = gameManager;
	}

	//Load刀片檢測元件
	public override void LoadKnife ()
	{
		base.LoadKnife ();
		knifeGo.AddComponent<WsKnife>();
		wsKnife = knifeGo.GetComponent<WsKnife>();
		wsKnife.gameManager = gameManager;
	}
	//置入檢測元件
	private void InstallFingerEventDetector()
	{
		// Each detector is added only when the GameObject lacks one, so repeated setup does not
		// stack duplicates.
		FingerDownDetector	fingerDownDetector	= GetComponent<FingerDownDetector>();
		FingerUpDetector	fingerUpDetector	= GetComponent<FingerUpDetector>();
		FingerMotionDetector fingerMotionDetector = GetComponent<FingerMotionDetector>();
		if (!fingerDownDetector)
		{
			gameObject.AddComponent<FingerDownDetector>();
		}
		if (!fingerUpDetector)
		{
			gameObject.AddComponent<FingerUpDetector>();
		}
		if (!fingerMotionDetector)
		{
			gameObject.AddComponent<FingerMotionDetector>();
		}
	}

	//拋出判斷式
	public override void OnThrow (Vector2 screenFrom, Vector2 screenTo)
	{
		base.OnThrow (screenFrom, screenTo);
		//如果刀已拋出或非正常遊戲狀態 則不動作
		if (knifeGo.GetComponent<WsKnife>().IsFling || !gameManager.IsPlaying)
			return;
		//如果方向向下 則不動作
		if (screenTo.y < screenFrom.y)
			return;
		//計算拋出距離
		float dis = Vector2.Distance(screenTo, screenFrom) * 800f /Screen.height;
		//如果拋出距離小於設定 則不動作
		if (dis < 100f)
			return;
		//拋出方向向量
		Vector2 dir = (screenTo - screenFrom).normalized;

		//拋出力度
		float velocity = dis * velocityScale;

		// Distance is scaled to an 800-pixel-tall screen. A 300-pixel swipe on a 1600-pixel screen
		// gives 150, which passes the 100 cutoff. With the default scale of 0.1 that is a speed of
		// 15, clamped to 7.
		velocity = Mathf.Clamp(velocity, minSpeed, maxSpeed);

		Vector3 speed = new Vector3(velocity * dir.x, velocity *dir.y, 0);
		knifeGo.rigidbody.velocity = speed;
		knifeGo.rigidbody.maxAngularVelocity = 30;
		// Rightward or straight-up throws spin about negative z and leftward throws about positive
		// z.
		if (dir.x >= 0) {
			knifeGo.rigidbody.angularVelocity = new Vector3 (0, 0, -angularSpeed);
		} 
		else 
		{
			knifeGo.rigidbody.angularVelocity = new Vector3 (0, 0, angularSpeed);
		}
		jalriNor.Unity.SingletonScript<SoundManager>.Instance.PlayEffect("flip", false);
		knifeGo.rigidbody.WakeUp();
		
		// IsFling turns true only after 0.1 s, so a collision in that first instant does not
		// trigger KnifeDown in WsKnife.OnCollisionEnter.
		StartCoroutine(SetKnifeFling(0.1f));

		// This stays off until WsKnife.Reset re-enables gameManager.input.
		enabled = false;
		//開啟拖尾
		if (knife.weaponTrail != null) 
		{
			knife.weaponTrail.enabled = true;
			knife.weaponTrail.SetTime(1.2f, 0f, 1f);
		}
	}
	//將拋出狀態設定為true
	IEnumerator SetKnifeFling(float delay)
	{
		yield return new WaitForSeconds(delay);
		knifeGo.GetComponent<WsKnife>().IsFling = true;
	}

	//超過設定時間 提示拖拉拋出
	public override IEnumerator ShowTutorialC ()
	{
		yield return new WaitForSeconds(0.1f);
		// Clears touched so that only touches from now on cancel the hint.
		touched = false;
		yield return new WaitForSeconds(5f);

		// The hint appears only if the game is still the third one and the playing state is still
		// the current UI state after the wait.
		if (!touched &&
		    jalriNor.Unity.SingletonScript<GameManager>.Instance.currentGame is GameThree &&
		    playingState == jalriNor.Unity.SingletonScript<NGUIManager>.Instance.CurrentState)
		{
			playingState.ShowTutorial(new Vector2(0.5f, 0.2f), new Vector2(0.5f, 0.7f));
		}
	}

}

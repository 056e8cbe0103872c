/*
 * Jump-game throw controller. The swipe is mapped onto the knife's screen position and turned into
 * a launch velocity that reaches the target in 0.3 s, with a fixed spin. The board the knife left
 * then drops its reference to it.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Unity;

public class JumpInput : AbsInput
{
	public JumpInput()
	{
	}

	#region implemented abstract members of AbsInput

	public override void OnThrow (Vector2 screenFrom, Vector2 screenTo)
	{
		base.OnThrow (screenFrom, screenTo);
		float distance = Vector2.Distance(screenTo, screenFrom);
		
		if(distance < 30f && distance/Screen.height < 0.05f) return;
		
		Vector3 fromPosition = knife.transform.position;
		Vector2 screenFromPosition = jalriNor.Unity.SingletonScript<CameraManager>.Instance.WorldToScreenPoint(knife.transform.position);
		
		Vector2 relaVector = screenTo - screenFrom;
		
		// The swipe vector, in pixels, is added to the knife's on-screen position, and the camera
		// manager projects that point into the world.
		Vector2 worldTargetPosition = screenFromPosition + relaVector;
		
		Vector3 worldTargetPosition3 = jalriNor.Unity.SingletonScript<CameraManager>.Instance.ScreenToHitWorldPoint(worldTargetPosition);
		
		Vector3 velocity = worldTargetPosition3 - fromPosition;
		
		float time = 0.3f;
		float xVel = velocity.x / time;
		// For 1 unit up in 0.3 s with gravity -9.81, vy = (1 + 0.441) / 0.3 ≈ 4.80; x is plain
		// distance over time, so 1.5 units gives 5.
		float yVel = (velocity.y - Physics.gravity.y * 0.5f * time * time) / time;
		
		Vector3 newVelocity = knifeGo.rigidbody.velocity;
		newVelocity.x = xVel;
		newVelocity.y = yVel;
		knifeGo.rigidbody.isKinematic = false;
		knifeGo.rigidbody.useGravity = true;
		knifeGo.rigidbody.velocity = newVelocity;
		jalriNor.Unity.SingletonScript<Handler>.Instance.HandleDelay(()=>
		{
			// The colliders turn solid 0.05 s after launch, sooner than in the flip game.
			knife.SetColliderIsTrigger(false);
		},0.05f);

		Vector3 angularVelocity = knifeGo.rigidbody.angularVelocity;
		// The spin is a fixed 10 rad/s, negative when the knife moves right; zero horizontal
		// motion gives +10.
		angularVelocity.z = velocity.x > 0 ? -10 : 10;
		knifeGo.rigidbody.maxAngularVelocity = 100;
		knifeGo.rigidbody.angularVelocity = angularVelocity;
		
		knifeGo.transform.parent = _transform;
		enabled = false;
		
		if(knife.weaponTrail != null)
		{
			knife.weaponTrail.enabled = true;
			knife.weaponTrail.SetTime(1.2f, 0f, 1);
		}
		jalriNor.Unity.SingletonScript<SoundManager>.Instance.PlayEffect("flip", false);

		JumpGame jumpGame = jalriNor.Unity.SingletonScript<GameManager>.Instance.currentGame as JumpGame;

		BoardScoreItem lastScoreItem = jumpGame.lastScoreItem;
		if(lastScoreItem != null)
		{
			// The board the knife last rested on no longer holds it.
			lastScoreItem.knife = null;
		}

	}

	public override IEnumerator ShowTutorialC ()
	{
		yield return new WaitForSeconds(0.1f);
		touched = false;
		yield return new WaitForSeconds(5f);
		if(!touched && SingletonScript<GameManager>.Instance.currentGame is JumpGame && playingState == SingletonScript<NGUIManager>.Instance.CurrentState)
		{
			playingState.ShowTutorial(new Vector2(0.5f, 0.4f), new Vector2(0.8f, 0.7f));
		}
	}



	#endregion

}

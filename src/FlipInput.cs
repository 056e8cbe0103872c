/*
 * Flip-game throw controller. The swipe sets a ballistic launch that reaches its target in 0.3 s,
 * spins the knife at its configured speed and starts the knife's turn counter.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Unity;

public class FlipInput : AbsInput
{
	public FlipInput()
	{
	}

	#region implemented abstract members of AbsInput

	public override void OnThrow (Vector2 screenFrom, Vector2 screenTo)
	{
		base.OnThrow (screenFrom, screenTo);
		float distance = Vector2.Distance(screenTo, screenFrom);

		// A swipe is dropped only when it is both under 30 pixels and under 5% of the screen
		// height. On a 1920-pixel screen a 20-pixel swipe is dropped; on a 400-pixel screen a
		// 25-pixel swipe is kept.
		if(distance < 30f && distance/Screen.height < 0.05f) return;
        
		Vector3 fromPosition = knife.transform.position;
		Vector2 screenFromPosition = CameraManager.Instance.WorldToScreenPoint(knife.transform.position);

		Vector2 relaVector = screenTo - screenFrom;
		
		Vector2 worldTargetPosition = screenFromPosition + relaVector;

		Vector3 worldTargetPosition3 = CameraManager.Instance.ScreenToHitWorldPoint(worldTargetPosition);

		Vector3 velocity = worldTargetPosition3 - fromPosition;
		float time = 0.3f;
		float xVel = velocity.x / time;
		// Solves y = vy·t + g·t²/2 for vy: a 2-unit rise in 0.3 s with gravity -9.81 needs (2 +
		// 0.441) / 0.3 ≈ 8.14.
		float yVel = (velocity.y - Physics.gravity.y * 0.5f * time * time) / time;

		Vector3 newVelocity = knifeGo.rigidbody.velocity;
		newVelocity.x = xVel;
		newVelocity.y = yVel;
		knifeGo.rigidbody.isKinematic = false;
		knifeGo.rigidbody.useGravity = true;
		knifeGo.rigidbody.velocity = newVelocity;

		Vector3 angularVelocity = knifeGo.rigidbody.angularVelocity;
		angularVelocity.z = velocity.x >= 0 ? -knife.knifeInfo.rotate_speed : knife.knifeInfo.rotate_speed;
		// Raises the rigidbody's angular speed cap so that a large rotate_speed is not clamped.
		knifeGo.rigidbody.maxAngularVelocity = 100;
		knifeGo.rigidbody.angularVelocity = angularVelocity;

		knifeGo.transform.parent = _transform;
		enabled = false;

		if(knife.weaponTrail != null)
		{
			knife.weaponTrail.enabled = true;
			knife.weaponTrail.SetTime(1.2f, 0f, 1);
		}
		SingletonScript<SoundManager>.Instance.PlayEffect("flip", false);

		knife.Rotate(true, angularVelocity.z);

		// The colliders stay triggers for 0.2 s after launch, then turn solid so that hits on a
		// platform register.
		SingletonScript<Handler>.Instance.HandleDelay(()=>
		{
			knife.SetColliderIsTrigger(false);
		},0.2f);


	}

	public override IEnumerator ShowTutorialC ()
	{
		yield return new WaitForSeconds(0.1f);
		touched = false;
		yield return new WaitForSeconds(1f);
		// Unlike the base, this waits only 1 s and checks that the current game is a FlipGame
		// rather than that this component is enabled.
		if(!touched && SingletonScript<GameManager>.Instance.currentGame is FlipGame && playingState == SingletonScript<NGUIManager>.Instance.CurrentState)
		{
			playingState.ShowTutorial(new Vector2(0.5f, 0.4f), new Vector2(0.5f, 0.7f));
		}
	}

	#endregion
}

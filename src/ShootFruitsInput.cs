/*
 * Shoot-fruits throw controller. The swipe becomes a ballistic launch that reaches the target in
 * 0.3 s with a fixed spin; unlike the other controllers, it leaves the knife's parent unchanged
 * and starts no turn counter.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Unity;

public class ShootFruitsInput : AbsInput
{
	public ShootFruitsInput()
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
		
		Vector2 worldTargetPosition = screenFromPosition + relaVector;
		
		Vector3 worldTargetPosition3 = jalriNor.Unity.SingletonScript<CameraManager>.Instance.ScreenToHitWorldPoint(worldTargetPosition);
		
		Vector3 velocity = worldTargetPosition3 - fromPosition;
		
		float time = 0.3f;
		float xVel = velocity.x / time;
		// With time 0.3 and gravity -9.81, reaching a point 3 units right and 1 unit up needs an
		// xVel of 10 and a yVel of (1 + 0.441) / 0.3 ≈ 4.80.
		float yVel = (velocity.y - Physics.gravity.y * 0.5f * time * time) / time;
		
		Vector3 newVelocity = knifeGo.rigidbody.velocity;
		newVelocity.x = xVel;
		newVelocity.y = yVel;
		knifeGo.rigidbody.isKinematic = false;
		knifeGo.rigidbody.useGravity = true;
		knifeGo.rigidbody.velocity = newVelocity;

		jalriNor.Unity.SingletonScript<Handler>.Instance.HandleDelay(()=>
		{
			// The colliders turn solid 0.05 s after launch; until then the knife passes through
			// what it touches.
			knife.SetColliderIsTrigger(false);
		},0.05f);
		
		Vector3 angularVelocity = knifeGo.rigidbody.angularVelocity;
		// A fixed spin of 20 rad/s, twice that of the jump game, negative for rightward throws.
		angularVelocity.z = velocity.x > 0 ? -20 : 20;
		knifeGo.rigidbody.maxAngularVelocity = 100;
		knifeGo.rigidbody.angularVelocity = angularVelocity;
		
		// Disabling the component makes later finger events do nothing until it is enabled again.
		enabled = false;
		
		if(knife.weaponTrail != null)
		{
			knife.weaponTrail.enabled = true;
			knife.weaponTrail.SetTime(1.2f, 0f, 1);
		}
		jalriNor.Unity.SingletonScript<SoundManager>.Instance.PlayEffect("flip", false);
	}
	
	public override IEnumerator ShowTutorialC ()
	{
		yield return new WaitForSeconds(0.1f);
		touched = false;
		yield return new WaitForSeconds(5f);
		if(!touched && SingletonScript<GameManager>.Instance.currentGame is ShootFruitsGame && playingState == SingletonScript<NGUIManager>.Instance.CurrentState)
		{
			playingState.ShowTutorial(new Vector2(0.2f, 0.2f), new Vector2(0.7f, 0.5f));
		}
	}
	#endregion
}

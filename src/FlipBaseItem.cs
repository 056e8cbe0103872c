/*
 * Landing platform for the flip game. It holds a knife at an anchor, and when a flying knife hits
 * it, it scores or fails the throw once, based on the knife's tilt against limits from its
 * KnifeInfo.
 */
using UnityEngine;
using jalriNor.Unity;

public class FlipBaseItem : AbsScoreItem
{
	public Transform knifePositionTrans;
	public AbsKnife knife;

	public FlipBaseItem()
	{
		
	}
	
	public void SetPosition(AbsKnife knife)
	{
		knife._transform.position = knifePositionTrans.position;
		knife._transform.rotation = knifePositionTrans.rotation;
		knife._rigidbody.isKinematic = true;
		knife._rigidbody.useGravity = false;
		knife.SetColliderIsTrigger(true);
		this.knife = knife;
	}

	public override void OnCollisionEnter (Collision collision)
	{
		base.OnCollisionEnter (collision);
		
		AbsItem absItem = collision.gameObject.GetComponent<AbsItem>();
		AbsKnife _knife = null;
		if(absItem != null && absItem is WrapperItem)
		{
			_knife = ((WrapperItem)absItem).targetItem.GetComponent<AbsKnife>();
		}
		else if(absItem != null)
		{
			_knife = absItem.GetComponent<AbsKnife>();
		}




		if(_knife != null)
		{
			ContactPoint contactPoint = collision.contacts[0];
			
			float angle = Vector3.Angle(Vector3.up, _knife._transform.up);
			float angleLeft = Vector3.Angle(Vector3.left, _knife._transform.up);
			float angleRight = Vector3.Angle(Vector3.right, _knife._transform.up);
			// Stops the knife's turn counter so that no more spins are reported after contact.
			_knife.Rotate(false, 0f);
			// Example: with corner_left and corner_right both 60, an upright knife gives 90 and 90
			// and scores. A knife whose up axis points 45 degrees up-left gives angleLeft 45 and
			// fails. Kinematic knives, which are already resting, never score.
			if(!_knife._rigidbody.isKinematic && angleLeft >= _knife.knifeInfo.corner_left && angleRight >= _knife.knifeInfo.corner_right && angle < 100 && !scored)
			{
				Score();
				SingletonScript<SoundManager>.Instance.PlayEffect("cut_right", false);
				SingletonScript<EffectManager>.Instance.Play("FX_spark_01", contactPoint.point);
				_knife._rigidbody.isKinematic = true;
				_knife._rigidbody.useGravity = false;
				knife.SetColliderIsTrigger(true);
				SingletonScript<CameraManager>.Instance.Shake(0.1f, 0.2f);
			}
			else
			{
				// Setting scored on failure too keeps any later hit from scoring.
				scored = true;
				SingletonScript<EffectManager>.Instance.Play("FX_smoke_02", contactPoint.point);
				SingletonScript<SoundManager>.Instance.PlayEffect("cut_wrong", false);
				SingletonScript<CameraManager>.Instance.Shake(0.2f, 0.4f);
				// The knife is frozen and OnFail is called 0.8 s later, after the smoke and the
				// shake.
				SingletonScript<Handler>.Instance.HandleDelay(()=>
				{
					_knife._rigidbody.isKinematic = true;
					_knife._rigidbody.useGravity = false;
					knife.SetColliderIsTrigger(true);
					SingletonScript<GameManager>.Instance.OnFail();
				},0.8f);
			}
		}
	}
}

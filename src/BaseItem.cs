/*
 * Platform that holds a knife at knifePositionTrans and ends the game when a knife hits it at a
 * bad angle or while still in flight.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Unity;

public class BaseItem : AbsItem
{
	public Transform knifePositionTrans;
	public AbsKnife knife;
	
	public BaseItem()
	{
		
	}
	
	public void SetPosition(AbsKnife knife)
	{
		knife._transform.position = knifePositionTrans.position;
		knife._transform.rotation = knifePositionTrans.rotation;
		knife._rigidbody.isKinematic = true;
		knife._rigidbody.useGravity = false;
		// Kinematic, without gravity and with trigger colliders, the knife stays fixed at the
		// anchor and does not physically collide.
		knife.SetColliderIsTrigger(true);
		this.knife = knife;
	}
	
	public override void OnCollisionEnter (Collision collision)
	{
		base.OnCollisionEnter (collision);
		
		AbsItem absItem = collision.gameObject.GetComponent<AbsItem>();
		AbsKnife _knife = null;
		// A wrapper collider is resolved to its target to find the knife; otherwise the knife is
		// looked up on the colliding object itself.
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
			
			float angle = Vector3.Angle(Vector3.up, collision.gameObject.transform.up);
			// Vector3.Angle returns degrees, so any tilt of the colliding object above 0.02
			// degrees, or a knife still driven by physics, counts as a failed landing, and OnFail
			// runs 0.5 s later.
			if(angle > 0.02f || !_knife._rigidbody.isKinematic)
			{
				SingletonScript<SoundManager>.Instance.PlayEffect("cut_wrong", false);
				SingletonScript<CameraManager>.Instance.Shake(0.2f, 0.4f);
				SingletonScript<Handler>.Instance.HandleDelay(()=>
				{
					SingletonScript<GameManager>.Instance.OnFail();
				},0.5f);
			}
		}
	}
}

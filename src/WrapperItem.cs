/*
 * Forwards every collision and trigger hook to targetItem, so a separate collider object can act
 * for another item; BaseItem and FlipBaseItem look through it to the target when searching for a
 * knife.
 */
using UnityEngine;

public class WrapperItem : AbsItem
{
	public AbsItem targetItem;
	
	public WrapperItem()
	{
		
	}
	
	public override void OnCollisionEnter (Collision collision)
	{
		targetItem.OnCollisionEnter(collision);
	}
	
	public override void OnCollisionExit (Collision collision)
	{
		targetItem.OnCollisionExit(collision);
	}
	
	public override void OnCollisionStay (Collision collision)
	{
		targetItem.OnCollisionStay(collision);
	}
	
	public override void OnTriggerEnter (Collider other)
	{
		targetItem.OnTriggerEnter(other);
	}
	
	public override void OnTriggerExit (Collider other)
	{
		targetItem.OnTriggerExit(other);
	}
	
	public override void OnTriggerStay (Collider other)
	{
		targetItem.OnTriggerStay(other);
	}
}

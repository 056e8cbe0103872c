/*
 * Base for scene objects. Awake caches the transform, rigidbody and collider, and the six
 * collision and trigger hooks are public virtual no-ops, so subclasses can override them and
 * WrapperItem can call them directly.
 */
using UnityEngine;

public abstract class AbsItem : MonoBehaviour 
{
	public Transform _transform;
	public Rigidbody _rigidbody;
	public Collider _collider;
	
	protected AbsItem()
	{
		
	}
	
	public virtual void Awake()
	{
		_transform = this.transform;
		_rigidbody = rigidbody;
		_collider = collider;
	}
	
	public virtual void OnCollisionEnter (Collision collision)
	{

	}
	
	public virtual void OnCollisionExit (Collision collision)
	{

	}
	
	public virtual void OnCollisionStay (Collision collision)
	{

	}
	
	public virtual void OnTriggerEnter (Collider other)
	{
		
	}
	
	public virtual void OnTriggerExit (Collider other)
	{
		
	}
	
	public virtual void OnTriggerStay (Collider other)
	{
		
	}
}

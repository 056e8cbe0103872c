/*
 * Thrown knife with its child colliders, a trail, and a turn counter that reports each full spin
 * to GameManager.OnRotate.
 */
using UnityEngine;
using jalriNor.Excel;

public class AbsKnife : AbsItem 
{
	public KnifeInfo knifeInfo;
	
	public Collider[] _colliders;

	public bool rotate;
	public float angularVelocityZ;
	public float rotateTime;
	public float currentTime;

	public WeaponTrail weaponTrail;

	public AbsKnife()
	{

	}
	
	public override void Awake ()
	{
		base.Awake ();
		_colliders = GetComponentsInChildren<Collider>();
	}

	public void SetColliderIsTrigger(bool isTrigger)
	{
		for(int i = 0; i < _colliders.Length; i++)
		{
			Collider collider = _colliders[i];
			collider.isTrigger = isTrigger;
		}
	}

	public void Rotate(bool rotate, float angularVelocityZ)
	{
		this.rotate = rotate;
		this.angularVelocityZ = angularVelocityZ;
		// Period of one full turn in seconds: at 20 rad/s it is 2π/20 ≈ 0.314 s; at 0 it is
		// infinite.
		rotateTime = (2 * Mathf.PI) / Mathf.Abs(this.angularVelocityZ);
		currentTime = 0;
	}

	void Update()
	{
		if(rotate)
		{
			currentTime += Time.deltaTime;
			if(currentTime >= rotateTime)
			{
				// After each full turn GameManager is told, and Rotate restarts the timer from
				// zero.
				currentTime -= rotateTime;
				jalriNor.Unity.SingletonScript<GameManager>.Instance.OnRotate(this);
				Rotate(true, angularVelocityZ);
			}
		}
	}
}

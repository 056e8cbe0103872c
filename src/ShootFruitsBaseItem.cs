/*
 * Platform for the shoot-fruits game: any knife hitting it directly fails the game 0.5 s later.
 * There is no angle check and no wrapper lookup, and BaseItem's collision logic is replaced.
 */
using UnityEngine;
using jalriNor.Unity;

public class ShootFruitsBaseItem : BaseItem
{
	public ShootFruitsBaseItem()
	{

	}

	public override void OnCollisionEnter (Collision collision)
	{
		AbsKnife absKnife = collision.gameObject.GetComponent<AbsKnife>();
		if(absKnife != null)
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

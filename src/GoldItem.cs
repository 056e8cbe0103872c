/*
 * Coin pickup: when a knife enters its trigger, it plays a sound, hides itself, posts itself to
 * DoodleLegion and adds goldCount to the stored gold.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Unity;

public class GoldItem : AbsItem
{
    public int goldCount = 10;

	public GoldItem()
	{
	}

	public override void OnTriggerEnter (Collider other)
	{
		base.OnTriggerEnter (other);
		AbsKnife absKnife = other.GetComponent<AbsKnife>();
		if(absKnife != null)
		{
            if (goldCount == 1)
            {
			    SingletonScript<SoundManager>.Instance.PlayEffect("coin", false);
            }
            else
            {
                SingletonScript<SoundManager>.Instance.PlayEffect("coins_drop", false);
                SingletonScript<EffectManager>.Instance.Play("FX_gold_upgrade_01",_transform.position);
            }
            // Deactivating the object and its children stops further trigger callbacks, so each
            // pickup counts once.
            this.gameObject.SetActiveRecursively(false);
			Singleton<DoodleLegion>.Instance.EventPost(this);
            GameData.Instance.UpdateItemInfo(GameData.ID_GOLD, goldCount);
		}
	}
}

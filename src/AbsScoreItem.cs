/*
 * Scorable item: Score notifies GameManager and posts the item to DoodleLegion once, and does so
 * again only after Reset clears the scored flag.
 */
using UnityEngine;
using jalriNor.Legion;
using jalriNor.Cs;

public abstract class AbsScoreItem : AbsItem
{
	public bool scored;
	
	public int score;
	
	protected AbsScoreItem()
	{
		
	}
	public virtual void Reset()
	{
		scored = false;
	}
	
	public virtual void Score()
	{
		if(!scored)
		{
			scored = true;
			jalriNor.Unity.SingletonScript<GameManager>.Instance.OnScore(this);
			Singleton<DoodleLegion>.Instance.EventPost(this);
		}
	}
}

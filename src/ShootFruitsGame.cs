/*
 * Runs a fruit-shooting round: a column (the move item) carries a stack of pooled apples, and the
 * knife starts from the base item. NewTarget builds each target: it refreshes difficulty from the
 * success count, returns the knife to the base, rebuilds the apple stack on the column's top,
 * starts the column moving and may place a coin or chest. A score disables input and, one second
 * later, builds the next target if this game is still current. OnInit loads the scene objects and
 * an apple pool, all hidden. OnStart shows them, fixes the camera and builds the first target.
 */
using System;
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Unity;
using jalriNor.Legion.Routers.Common;
using jalriNor.Cs;
using static GameObjectRecycle;

public class ShootFruitsGame : AbsGame
{
	public GameObject lightGo;
	public GameObject hitWallGo;
	public BaseItem baseItem;
	public MoveItem moveItem;
	public GoldItem goldItem;
	public GoldItem chestItem;

	/// <summary>
	/// Number of successes needed since the last coin or chest before the next one appears.
	/// </summary>
	public int goldMode=3;
	public int chestMode=6;
	public int lastGoldCount;
	public int lastChestCount;

	#region Cached

	/// <summary>
	/// Time of the latest OnScore call; scores arriving within a second of it schedule no new
	/// target.
	/// </summary>
	private float lastScoreTime;

	private FruitsScoreItem lastScoreItem;
	#endregion

	public override void OnInit()
	{
		base.OnInit();

		// Objects are loaded only when unassigned, so OnInit can run again without duplicating
		// them; each starts hidden.
		if(lightGo==null)
		{
			lightGo=ResourcesProvider.Instantiate<GameObject>("ShootFruitsGame/Light_mission3");
		}
		lightGo.SetActiveRecursively(false);
		if(hitWallGo==null)
		{
			hitWallGo=ResourcesProvider.Instantiate<GameObject>("ShootFruitsGame/HitWall");
		}
		hitWallGo.SetActiveRecursively(false);

		if(input==null)
		{
			input=ResourcesProvider.InstantiateComponent<AbsInput>("ShootFruitsGame/ShootFruitsInput");
		}
		input.gameObject.SetActiveRecursively(false);

		if(baseItem==null)
		{
			baseItem=ResourcesProvider.InstantiateComponent<BaseItem>("ShootFruitsGame/BaseItem");
		}
		baseItem.gameObject.SetActiveRecursively(false);

		if(moveItem==null)
		{
			moveItem=ResourcesProvider.InstantiateComponent<MoveItem>("ShootFruitsGame/MoveItem");
		}
		moveItem.gameObject.SetActiveRecursively(false);

		if(goldItem==null)
		{
			goldItem=ResourcesProvider.InstantiateComponent<GoldItem>("Knife/coin_01");
		}
		goldItem.gameObject.SetActiveRecursively(false);

		if(chestItem==null)
		{
			chestItem=ResourcesProvider.InstantiateComponent<GoldItem>("Knife/chest_01");
		}
		chestItem.gameObject.SetActiveRecursively(false);
		GameObject apple=ResourcesProvider.Instantiate<GameObject>("ShootFruitsGame/Apple");
		// Stripping Unity's (Clone) suffix gives the template the name Apple, the string used for
		// the pool by ClearFruits and NewFruits.
		apple.name=apple.name.Replace("(Clone)",string.Empty);
		SingletonScript<Global>.Instance.objectPoolProvider.CreateRecyclePool(apple,10);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		lightGo.SetActiveRecursively(false);
		hitWallGo.SetActiveRecursively(false);
		input.gameObject.SetActiveRecursively(false);
		baseItem.gameObject.SetActiveRecursively(false);
		moveItem.gameObject.SetActiveRecursively(false);
		goldItem.gameObject.SetActiveRecursively(false);
		chestItem.gameObject.SetActiveRecursively(false);
		ClearFruits();
	}

	public override void OnStart()
	{
		base.OnStart();
		lastGoldCount=0;
		lastChestCount=0;
		chestMode=UnityEngine.Random.Range(6,12);
		goldMode=UnityEngine.Random.Range(3,7);
		lightGo.SetActiveRecursively(true);
		hitWallGo.SetActiveRecursively(true);
		input.gameObject.SetActiveRecursively(true);
		baseItem.gameObject.SetActiveRecursively(true);
		moveItem.gameObject.SetActiveRecursively(true);
		goldItem.gameObject.SetActiveRecursively(false);
		chestItem.gameObject.SetActiveRecursively(false);
		// The camera gets a fixed pose and a 16 degree field of view for the round.
		SingletonScript<CameraManager>.Instance.transform.position=new Vector3(-6.417349f, 3.320333f, -13.41061f);
		SingletonScript<CameraManager>.Instance.transform.eulerAngles=new Vector3(8.229584f, 22.24850f, 0);
		SingletonScript<CameraManager>.Instance._camera.fieldOfView=16;
		
		NewTarget();
	}

	public override void OnFail()
	{
		base.OnFail();
		// Restarts the round: OnStart resets the counters and builds a new target, and input then
		// stays off for 0.1 s.
		OnStart();
		input.enabled=false;
		SingletonScript<Handler>.Instance.HandleDelay(()=>{input.enabled=true;},0.1f,true);
	}

	public override void OnSaveMe()
	{
		base.OnSaveMe();
		// Builds a fresh target while keeping the coin and chest counters; input returns after 0.1
		// s.
		NewTarget();
		SingletonScript<Handler>.Instance.HandleDelay(()=>{input.enabled=true;},0.1f,true);
	}
	private void NewTarget()
	{
		UpdateLevel();
		// Makes the knife's collider non-trigger before the base item repositions it.
		input.knife.SetColliderIsTrigger(false);
		baseItem.SetPosition(input.knife);
		// Old apples go back to the pool before the new stack is built, and NewMove runs after
		// NewFruits so the apples already ride the column.
		ClearFruits();
		NewFruits();
		NewMove();
		// Coins and chests are considered only when IsSysLevelHigh is true; otherwise nothing is
		// hidden or spawned here and the counters stay unchanged.
		if(SysInfoManager.IsSysLevelHigh)
		{
			goldItem.gameObject.SetActiveRecursively(false);
			chestItem.gameObject.SetActiveRecursively(false);
			// The pickup is placed midway between the column top and the knife, then lifted by up
			// to 1.5 units.
			Vector3 goldPos=(moveItem.topTrans.position+input.knife._transform.position)/2;
			goldPos.y+=UnityEngine.Random.Range(0.0f,1.5f);
			// The chest is checked first; for example, with lastGoldCount 2 and goldMode 4, a coin
			// appears at 6 successes unless a chest is also due.
			if(Singleton<GameContext>.Instance.og_success_count-lastChestCount>=chestMode)
			{
				lastChestCount=Singleton<GameContext>.Instance.og_success_count;
				chestItem.goldCount=UnityEngine.Random.Range(8,16);
				chestItem.gameObject.SetActiveRecursively(true);
				chestItem._transform.position=goldPos;
				chestMode=UnityEngine.Random.Range(6,12);
			}else if(Singleton<GameContext>.Instance.og_success_count-lastGoldCount>=goldMode)
			{
				lastGoldCount=Singleton<GameContext>.Instance.og_success_count;
				goldItem.gameObject.SetActiveRecursively(true);
				goldItem._transform.position=goldPos;
				goldMode=UnityEngine.Random.Range(3,7);
			}
		}
	}
	// 难度升级
	private void UpdateLevel()
	{
		var modeInfo = GameData.Instance.GetModeInfo(Singleton<GameContext>.Instance.og_success_count);
		// With no entry for the success count, GameManager keeps its previous fruit settings.
		if (modeInfo != null)
		{
			// Integer Random.Range excludes its maximum, so the +1 makes FruitCount_Max reachable;
			// for example, 2 and 4 give 2, 3 or 4 apples.
			SingletonScript<GameManager>.Instance.fruitCount = UnityEngine.Random.Range(modeInfo.FruitCount_Min, modeInfo.FruitCount_Max + 1);
			SingletonScript<GameManager>.Instance.frutisFromRangeY = new Vector2(modeInfo.FruitFrom_Min,modeInfo.FruitFrom_Max);
			SingletonScript<GameManager>.Instance.fruitsToRangeY = new Vector2(modeInfo.FruitTo_Min, modeInfo.FruitTo_Max);
			SingletonScript<GameManager>.Instance.fruitTime=modeInfo.FruitTime;
			// Any positive FruitTime makes the column move; zero or a negative value makes NewMove
			// use its static branch.
			if(modeInfo.FruitTime>0)
			{
				SingletonScript<GameManager>.Instance.fruitMove=true;
			}else
			{
				SingletonScript<GameManager>.Instance.fruitMove=false;
			}
		}
	}
	/// <summary>
	/// 分数改变
	/// </summary>
	public override void OnScore(int score)
	{
		base.OnScore(score);
		var context=Singleton<GameContext>.Instance;
		// The best score is taken from og_score, not from the argument.
		context.st_max_score_fruits_shoot=Mathf.Max(context.st_max_score_fruits_shoot,context.og_score);

		// Only the first score after a quiet second schedules a new target; later calls within
		// that second just push lastScoreTime forward.
		if(Time.realtimeSinceStartup-lastScoreTime>1.0f)
		{
			input.enabled=false;
			
			SingletonScript<Handler>.Instance.HandleDelay(()=>
			{
				// If another game became current during the delay, input stays disabled and no
				// target is built.
				if(SingletonScript<GameManager>.Instance.currentGame is ShootFruitsGame)
				{
					input.enabled=true;
					NewTarget();
				}
			},1.0f,true);
		}
		lastScoreTime=Time.realtimeSinceStartup;
	}

	public override void OnScoreItem(AbsScoreItem scoreItem)
	{
		base.OnScoreItem(scoreItem);
		// A hard cast, so any other score item type throws InvalidCastException.
		lastScoreItem=(FruitsScoreItem)scoreItem;
	}

	public void ClearFruits()
	{
		SingletonScript<Global>.Instance.objectPoolProvider.GetRecyclePool("Apple").ReleaseAll();
	}

	public void NewFruits()
	{
		Vector3 pos=moveItem.topTrans.position;
		// Each apple is placed at the previous apple's top anchor and then parented under the
		// column top, so the stack rides with the column; for example, three apples sit at the
		// column top, at apple 1's top and at apple 2's top.
		for(int i=0,count=SingletonScript<GameManager>.Instance.fruitCount; i<count;i++)
		{
			GameObject go=SingletonScript<Global>.Instance.objectPoolProvider.Retain("Apple");
			go.SetActiveRecursively(true);
			go.GetComponent<AbsScoreItem>().Reset();
			go.transform.position=pos;
			go.transform.eulerAngles=Vector3.zero;
			pos=go.GetComponent<FruitsScoreItem>().topTrans.position;
			go.transform.parent=moveItem.topTrans;
		}
	}

	/// <summary>
	/// 移动的物体
	/// </summary>
	public void NewMove()
	{
		bool move=SingletonScript<GameManager>.Instance.fruitMove;
		if(move)
		{
			// A moving column travels in y from a random start in the from range to a random end
			// in the to range over fruitTime, with x and z unchanged.
			float fruitTime=SingletonScript<GameManager>.Instance.fruitTime;
			float fruitFromY=UnityEngine.Random.Range(SingletonScript<GameManager>.Instance.frutisFromRangeY.x,SingletonScript<GameManager>.Instance.frutisFromRangeY.y);
			float fruitToY=UnityEngine.Random.Range(SingletonScript<GameManager>.Instance.fruitsToRangeY.x,SingletonScript<GameManager>.Instance.fruitsToRangeY.y);
			Vector3 pos=new Vector3(moveItem._transform.position.x,fruitFromY,moveItem._transform.position.z);
			Vector3 to=new Vector3(moveItem._transform.position.x,fruitToY,moveItem._transform.position.z);
			moveItem.MoveTo(pos,to,fruitTime,false);
		}else
		{
			// A static column moves over one second from its current spot to a random y within the
			// from range.
			Vector3 pos=new Vector3(moveItem._transform.position.x,UnityEngine.Random.Range(SingletonScript<GameManager>.Instance.frutisFromRangeY.x,SingletonScript<GameManager>.Instance.frutisFromRangeY.y),moveItem._transform.position.z);
			moveItem.MoveTo(moveItem._transform.position,pos,1,true);
		}
	}
}

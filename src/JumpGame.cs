/*
 * Runs a jumping round. The knife held by the input object is placed on pooled boards, which
 * appear one at a time above it, and the camera climbs to follow. OnInit loads or reuses each
 * scene object and a pool of ten boards, all hidden. OnStart shows them, resets the coin and chest
 * counters, puts the knife on the base item and builds the first board. OnScoreItem, given a
 * board, waits briefly, then moves the knife onto it, spawns the next board and scrolls the
 * camera. OnUpdate watches for the knife leaving the view, reports failure once through the
 * canCheck flag and parks the knife on the last board reached.
 */
using System;
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Unity;
using jalriNor.Legion.Routers.Common;
using jalriNor.Cs;
using System.Collections.Generic;
using static GameObjectRecycle;


public class JumpGame : AbsGame
{
	public GameObject lightGo;
	public GameObject hitWallGo;
	public GameObject wallGo;
	public BaseItem baseItem;
	public GoldItem goldItem;
	public GoldItem chestItem;
	/// <summary>
	/// Boards currently in play, oldest first; NewBoard keeps at most four and releases the oldest
	/// back to the pool.
	/// </summary>
	public Queue<GoRecycleItem> jumpBoardGos=new Queue<GoRecycleItem>();

	/// <summary>
	/// Number of successes needed since the last coin or chest before the next one appears; each is
	/// redrawn whenever its pickup spawns.
	/// </summary>
	public int goldMode=3;
	public int chestMode=6;
	/// <summary>
	/// Value of og_success_count when the coin or chest last appeared.
	/// </summary>
	public int lastGoldCount;
	public int lastChestCount;

	/// <summary>
	/// Gate so a fall triggers failure handling only once; it is cleared on failure and set again
	/// 0.1 s after OnStart or OnSaveMe.
	/// </summary>
	private bool canCheck=true;

	/// <summary>
	/// Time of the latest OnScoreItem call, used to skip scheduling another board when scores
	/// arrive within a second of each other.
	/// </summary>
	private float lastScoreTime;
	public BoardScoreItem lastScoreItem;
	public override void OnInit()
	{
		base.OnInit();

		// Each scene object is loaded only when not already assigned, so repeated OnInit calls
		// reuse it; all start hidden until OnStart.
		if(lightGo==null)
		{
			lightGo=ResourcesProvider.Instantiate<GameObject>("JumpGame/Directional light_mission01");
		}
		lightGo.SetActiveRecursively(false);

		if(input==null)
		{
			input=ResourcesProvider.InstantiateComponent<AbsInput>("JumpGame/JumpInput");
		}
		input.gameObject.SetActiveRecursively(false);

		if(baseItem==null)
		{
			baseItem=ResourcesProvider.InstantiateComponent<BaseItem>("JumpGame/BaseItem");
		}
		baseItem.gameObject.SetActiveRecursively(false);
		if(wallGo==null)
		{
			wallGo=ResourcesProvider.Instantiate<GameObject>("JumpGame/Wall_Gray_01");
		}
		wallGo.SetActiveRecursively(false);
		if(hitWallGo==null)
		{
			hitWallGo=ResourcesProvider.Instantiate<GameObject>("ShootFruitsGame/HitWall");
		}
		hitWallGo.SetActiveRecursively(false);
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
		GameObject jumpBoard=ResourcesProvider.Instantiate<GameObject>("JumpGame/JumpBoard");
		// Strips the (Clone) suffix Unity appends to instantiated copies, so the template's name
		// is the JumpBoard string that ClearBoard and NewBoard pass to GetRecyclePool.
		jumpBoard.name=jumpBoard.name.Replace("(Clone)",string.Empty);
		SingletonScript<Global>.Instance.objectPoolProvider.CreateRecyclePool(jumpBoard,10);
	}

	public override void OnStart()
	{
		base.OnStart();
		lastGoldCount=0;
		lastChestCount=0;
		// Unity's integer Random.Range excludes its upper bound, so the first chest needs 6 to 11
		// successes and the first coin 3 to 6.
		chestMode=UnityEngine.Random.Range(6,12);
		goldMode=UnityEngine.Random.Range(3,7);
		lastScoreItem=null;

		lightGo.SetActiveRecursively(true);
		input.gameObject.SetActiveRecursively(true);
		input.enabled=true;
		baseItem.gameObject.SetActiveRecursively(true);
		goldItem.gameObject.SetActiveRecursively(false);
		chestItem.gameObject.SetActiveRecursively(false);
		// Reparents the knife under the input object, then the base item places it for the new
		// round.
		input.knife._transform.parent=input._transform;
		baseItem.SetPosition(input.knife);
		input.knife.gameObject.SetActiveRecursively(true);

		// The camera sits at the knife's x and one unit above it, at a fixed depth, facing
		// straight along z with a narrow 20 degree field of view.
		Vector3 pos;
		pos=new Vector3();
		pos.x=input.knife._transform.position.x; ;
		pos.z=-10.27843f;
		pos.y=input.knife._transform.position.y+1.0f;
		SingletonScript<CameraManager>.Instance.transform.position=pos;
		SingletonScript<CameraManager>.Instance.transform.eulerAngles=new Vector3(0.0f,0,0.0f);
		SingletonScript<CameraManager>.Instance._camera.fieldOfView=20;

		// Parenting the wall and hit wall to the camera keeps them framed as the camera climbs;
		// the hit wall sits 10 units ahead along the camera's local z.
		wallGo.transform.parent=SingletonScript<CameraManager>.Instance._camera.transform;
		wallGo.transform.localPosition=Vector3.zero;
		wallGo.SetActiveRecursively(true);
		hitWallGo.transform.parent=SingletonScript<CameraManager>.Instance._camera.transform;
		hitWallGo.transform.localPosition=new Vector3(0.0f,0.0f,10.0f);
		hitWallGo.SetActiveRecursively(true);

		// ClearBoard empties the queue and the pool before NewBoard places a board relative to the
		// knife, and CameraMoveTo then targets one unit above the knife.
		ClearBoard();
		NewBoard();
		CameraMoveTo();
		// canCheck is re-armed only after 0.1 s, so the out-of-view test is paused right after the
		// restart.
		SingletonScript<Handler>.Instance.HandleDelay(()=>{canCheck=true;},0.1f,true);
	}


	public override void OnDestroy()
	{
		base.OnDestroy();
		lightGo.SetActiveRecursively(false);

		input.gameObject.SetActiveRecursively(false);
		baseItem.gameObject.SetActiveRecursively(false);
		wallGo.SetActiveRecursively(false);
		hitWallGo.SetActiveRecursively(false);
		goldItem.gameObject.SetActiveRecursively(false);
		chestItem.gameObject.SetActiveRecursively(false);
		ClearBoard();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if(input.knife!=null)
		{
			//刀掉出屏幕外
			if(input.knife.transform.position.y-SingletonScript<CameraManager>.Instance._camera.transform.position.y< -1.8f || 
			   (input.knife.transform.position.x> 1.3f || input.knife.transform.position.x< -1.3f))
			{
				// The knife is out of play when it is more than 1.8 units below the camera or more
				// than 1.3 units from x = 0; for example, a camera at y 5 and a knife at y 3.1
				// gives -1.9, which counts as a failure.
				if(canCheck)
				{
					canCheck=false;
					input.knife.gameObject.SetActiveRecursively(false);
					// Freezes the knife's physics and turns its collider into a trigger, so it
					// stops falling while hidden.
					input.knife._rigidbody.isKinematic=true;
					input.knife._rigidbody.useGravity=false;
					input.knife.SetColliderIsTrigger(true);

					SingletonScript<SoundManager>.Instance.PlayEffect("cut_wrong",false);
					SingletonScript<CameraManager>.Instance.Shake(.2f,.4f);
					SingletonScript<GameManager>.Instance.OnFail();
					// The knife waits on the last board reached, or on the base if none was scored
					// since the last restart, ready for OnSaveMe.
					if(lastScoreItem!=null)
					{
						lastScoreItem.SetPosition(input.knife);
					}else
					{
						baseItem.SetPosition(input.knife);
					}
				}
			}
		}
	}

	/// <summary>
	/// 失败
	/// </summary>
	public override void OnFail()
	{
		base.OnFail();
		// Failing restarts the round at once through OnStart; input then stays off for 0.1 s.
		OnStart();
		input.enabled=false;
		SingletonScript<Handler>.Instance.HandleDelay(()=>{input.enabled=true;},0.1f,true);
	}

	/// <summary>
	/// 救自己
	/// </summary>
	public override void OnSaveMe()
	{
		base.OnSaveMe();
		input.knife.gameObject.SetActiveRecursively(true);
		// If a board was reached, play continues from it; otherwise the round restarts from the
		// base.
		if(lastScoreItem!=null)
		{
			lastScoreItem.SetPosition(input.knife);
		}else
		{
			OnStart();
		}
		// Input and the fall check come back together after 0.1 s.
		SingletonScript<Handler>.Instance.HandleDelay(()=>{input.enabled=true;canCheck=true;},0.1f,true);
	}
	/// <summary>
	/// 分数改变
	/// </summary>
	public override void OnScore(int score)
	{
		base.OnScore(score);
		var context=Singleton<GameContext>.Instance;
		// The best jump score is taken from the context's og_score, not from the score argument.
		context.st_max_score_jump=Mathf.Max(context.st_max_score_jump,context.og_score);
	}
	// 难度升级
	private void UpdateLevel()
	{
		// Difficulty is looked up by success count; when no entry exists for it, entry 0 is used
		// instead.
		var modeInfo = GameData.Instance.GetModeInfo(Singleton<GameContext>.Instance.og_success_count);
		if (modeInfo == null)
		{
			modeInfo = GameData.Instance.GetModeInfo(0);
		}
		
		UpdateLevels(modeInfo);
	}
	
	private void UpdateLevels(ModeInfo modeInfo)
	{
		if (modeInfo != null)
		{
			// Each configured range is widened by 0.01 on both sides; for example, JumpSizeX_Min
			// 0.5 and Max 0.8 give (0.49, 0.81).
			SingletonScript<GameManager>.Instance.jumpSizeX = new Vector2(modeInfo.JumpSizeX_Min - 0.01f,modeInfo.JumpSizeX_Max + 0.01f);
			SingletonScript<GameManager>.Instance.jumpSizeY = new Vector2(modeInfo.JumpSizeY_Min - 0.01f, modeInfo.JumpSizeY_Max + 0.01f);
			SingletonScript<GameManager>.Instance.jumpRangeX = new Vector2(modeInfo.JumpRangeX_Min-0.01f, modeInfo.JumpRangeX_Max+0.01f);
			SingletonScript<GameManager>.Instance.jumpRangeY = new Vector2(modeInfo.JumpRangeY_Min-0.01f, modeInfo.JumpRangeY_Max+0.01f);
			// The start range is built only from JumpToX_Min and the end range only from
			// JumpToX_Max, each ±0.01; for example, -1 and 1 give starts in (-1.01, -0.99) and
			// ends in (0.99, 1.01).
			SingletonScript<GameManager>.Instance.jumpFromRangeX = new Vector2(modeInfo.JumpToX_Min-0.01f, modeInfo.JumpToX_Min +0.01f);
			SingletonScript<GameManager>.Instance.jumpToRangeX = new Vector2(modeInfo.JumpToX_Max -0.01f, modeInfo.JumpToX_Max+0.01f);
			SingletonScript<GameManager>.Instance.jumpTime=modeInfo.JumpTime;
			// A positive JumpTime gives even odds of a moving board; zero or a negative value
			// always gives a static one.
			if(modeInfo.JumpTime>0)
			{
				float v=UnityEngine.Random.Range(0.0f,1.0f);
				if(v>0.5f)
				{
					SingletonScript<GameManager>.Instance.jumpMove=true;
				}else
				{
					SingletonScript<GameManager>.Instance.jumpMove=false;
				}
			}else
			{
				SingletonScript<GameManager>.Instance.jumpMove=false;
			}
		}
	}

	public override void OnScoreItem(AbsScoreItem scoreItem)
	{
		base.OnScoreItem(scoreItem);
		// A hard cast, so any other score item type throws InvalidCastException.
		lastScoreItem=(BoardScoreItem)scoreItem;
			// Only a score arriving more than a second after the previous call schedules the next
			// board; every call still refreshes lastScoreTime, so a burst of calls yields a single
			// board.
			if(Time.realtimeSinceStartup-lastScoreTime>1.0f)
			{
				SingletonScript<Handler>.Instance.HandleDelay(()=>
	             {
		            // After the 0.5 s wait, the callback acts only if this game is still current,
		            // and it uses whichever board lastScoreItem holds at that moment.
		            if(SingletonScript<GameManager>.Instance.currentGame is JumpGame)
		            {
			               lastScoreItem.SetPosition(input.knife);
			               NewBoard();
			               CameraMoveTo();
						   input.enabled=true;
						}
			        },0.5f,true);
			}
			lastScoreTime=Time.realtimeSinceStartup;
	}

	public void  CameraMoveTo()
	{
		Vector3 pos;
		pos=new Vector3();
		pos.x=SingletonScript<CameraManager>.Instance._camera.transform.position.x;
        pos.z=SingletonScript<CameraManager>.Instance._camera.transform.position.z;
		pos.y=input.knife.transform.position.y+1.0f;
		SingletonScript<CameraManager>.Instance.MoveTo(pos,.5f);
	}


	public void ClearBoard()
	{
		jumpBoardGos.Clear();
		SingletonScript<Global>.Instance.objectPoolProvider.GetRecyclePool("JumpBoard").ReleaseAll();
	}

	public void NewBoard()
	{
		UpdateLevel();
		// Releasing before retaining caps the queue: with four boards queued, the oldest returns
		// to the pool, and the new board makes four again.
		while(jumpBoardGos.Count>=4)
		{
			jumpBoardGos.Dequeue().Release();
		}
		GoRecycleItem goItem=SingletonScript<Global>.Instance.objectPoolProvider.GetRecyclePool("JumpBoard").Retain();
		goItem.go.SetActiveRecursively(true);
		jumpBoardGos.Enqueue(goItem);

		goItem.go.GetComponent<AbsScoreItem>().Reset();
		BoardScoreItem scoreItem=goItem.go.GetComponent<BoardScoreItem>();
		// A moving board slides between the from and to x at one random height above the knife
		// over jumpTime; a static board gets a single random position.
		bool move=SingletonScript<GameManager>.Instance.jumpMove;
		if(move)
		{
			float jumpTime=SingletonScript<GameManager>.Instance.jumpTime;
			float jumpFromX=UnityEngine.Random.Range(SingletonScript<GameManager>.Instance.jumpFromRangeX.x,SingletonScript<GameManager>.Instance.jumpFromRangeX.y);
			float jumpToX=UnityEngine.Random.Range(SingletonScript<GameManager>.Instance.jumpToRangeX.x,SingletonScript<GameManager>.Instance.jumpToRangeX.y);
			float y=input.knife.transform.position.y+UnityEngine.Random.Range(SingletonScript<GameManager>.Instance.jumpRangeY.x,SingletonScript<GameManager>.Instance.jumpRangeY.y);
			Vector3 pos=new Vector3(jumpFromX,y,scoreItem._transform.position.z);
			Vector3 to=new Vector3(jumpToX,y,scoreItem._transform.position.z);
			scoreItem.MoveTo(pos,to,jumpTime,false);
		}else
		{
			scoreItem.move=false;
			goItem.go.transform.position=NewStaticBoardPosition();
		}

		// Only the first child is resized, with random x and y scale; its z scale is kept.
		Vector3 size=goItem.go.transform.GetChild(0).localScale;
		size.x=UnityEngine.Random.Range(SingletonScript<GameManager>.Instance.jumpSizeX.x,SingletonScript<GameManager>.Instance.jumpSizeX.y);
		size.y=UnityEngine.Random.Range(SingletonScript<GameManager>.Instance.jumpSizeY.x,SingletonScript<GameManager>.Instance.jumpSizeY.y);
		goItem.go.transform.GetChild(0).localScale=size;
		// The coin or chest sits midway between the new board and the knife.
		Vector3 goldPos=(goItem.go.transform.position+input.knife._transform.position)/2;
		// Both pickups are hidden first, and then at most one appears, with the chest taking
		// priority over the coin.
		goldItem.gameObject.SetActiveRecursively(false);
		chestItem.gameObject.SetActiveRecursively(false);
		//金币
		if(Singleton<GameContext>.Instance.og_success_count-lastChestCount>=chestMode)
		{
			// For example, with lastChestCount 0 and chestMode 8, reaching 8 successes spawns a
			// chest holding 8 to 15 gold, records 8 and draws a new gap of 6 to 11.
			lastChestCount=Singleton<GameContext>.Instance.og_success_count;
			chestItem.goldCount=UnityEngine.Random.Range(8,16);
			chestItem.gameObject.SetActiveRecursively(true);
			chestItem._transform.position=goldPos;
			chestMode=UnityEngine.Random.Range(6,12);
		}else if(Singleton<GameContext>.Instance.og_success_count-lastGoldCount>=goldMode)
		{
			// The coin follows the same pattern, and its next gap is 3 to 6 successes.
			lastGoldCount=Singleton<GameContext>.Instance.og_success_count;
			goldItem.gameObject.SetActiveRecursively(true);
			goldItem._transform.position=goldPos;
			goldMode=UnityEngine.Random.Range(3,7);
		}

	}
	//产生一个跳板的位置
	public Vector3 NewStaticBoardPosition()
	{
		// x is absolute within jumpRangeX, y is an offset above the knife's height, and z matches
		// the knife.
		float x=UnityEngine.Random.Range(SingletonScript<GameManager>.Instance.jumpRangeX.x,SingletonScript<GameManager>.Instance.jumpRangeX.y);
        float y=input.knife.transform.position.y+UnityEngine.Random.Range(SingletonScript<GameManager>.Instance.jumpRangeY.x,SingletonScript<GameManager>.Instance.jumpRangeY.y);
		float z=input.knife.transform.position.z;
		return new Vector3(x,y,z);
	}
}

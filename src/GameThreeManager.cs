/*
 * Runs the slicing rounds. Targets are placed at heights from the positions band, and a hit hands
 * the target's position to the FoodSplit with the same index. Once no target is in use, level data
 * is rerolled and a new wave is placed after a delay. A knife stroke while any target is still in
 * use hides everything and reports a fail. Counters decide when a wave carries a coin or a box,
 * and such waves always use a single target.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Excel;

public class GameThreeManager : MonoBehaviour
{
	public WsInput input;
	public WsTarget[] targets;
	public FoodSplit[] foodSplits;
	public Vector3[] positions;
	public GameObject goCoin;
	public GameObject goBox;

	/// <summary>
	/// When set, GetTarget treats its argument as a slot in targets; otherwise it picks index1 or
	/// index2.
	/// </summary>
	public bool useIndex;
	public int index = 0;
	private int index1;
	private int index2 = 1;

	public int coinNum = 5;
	public int boxNum = 10;
	public float twoTargetProb = 0.2f;
	public float foodSpeed = 1.0f;

	private bool isPlaying = false;
	private bool hitTarget = false;
	private bool isKnifeDown = false;
	private bool showCoin = false;
	private bool showBox = false;
	private int coinCount = 0;
	private int boxCount = 0;

	public bool IsPlaying
	{
		get { return isPlaying; }
		set { isPlaying = value; }
	}

	public void OnInit()
	{
		HideAllTarget();
		input.wsKnife.Reset();

		isPlaying = false;
	}

	/// <summary>
	/// 初始化食物
	/// </summary>
	public void OnStart()
	{
		isPlaying = true;
		hitTarget = false;
		isKnifeDown = false;
		coinCount = 0;
		boxCount = 0;

		HideAllTarget();
		// The integer Range excludes its upper bound, so coinNum is 3 to 5 and boxNum is 6 to 10.
		coinNum = Random.Range(3, 6);
		boxNum = Random.Range(6, 11);
		input.wsKnife.Reset();

		ShowFirstTarget();
	}

	/// <summary>
	/// 复活
	/// </summary>
	public void OnSaveMe()
	{
		RefreshTarget(0.3f);
	}

	public void OnScore(int score)
	{

	}

	private void ShowFirstTarget()
	{
		WsTarget target = GetFirstTarget();

		float speed = 0;
		// The first target stands still at the middle of the band.
		Vector3 position = (positions[0] + positions[1]) / 2;
		Vector3 startPos = GetStartPos(position);

		InitTarget(target, position, speed, startPos, true); // 反弹不用来回走
	}

	private WsTarget GetFirstTarget()
	{
		targets[0].IsUsing = true;
		targets[0].Reset();

		return targets[0];
	}

	private float GetSpeed()
	{
		return foodSpeed;
	}

	/// <summary>
	/// The parameter shadows the public index field. With useIndex set, a busy slot falls back to
	/// the next one, wrapping at the end. Otherwise 1 and 2 pick the slots rolled in UpdateLevel,
	/// and any other value returns null.
	/// </summary>
	private WsTarget GetTarget(int index)
	{
		if (useIndex)
		{
			if (!targets[index].IsUsing)
			{
				targets[index].IsUsing = true;
				targets[index].Reset();

				return targets[index];
			}
			else
			{
				targets[(index + 1) % targets.Length].IsUsing = true;
				targets[(index + 1) % targets.Length].Reset();

				return targets[(index + 1) % targets.Length];
			}
		}

		if (index == 1)
		{
			targets[index1].IsUsing = true;
			targets[index1].Reset();

			return targets[index1];
		}
		else if (index == 2)
		{
			targets[index2].IsUsing = true;
			targets[index2].Reset();

			return targets[index2];
		}

		return null;
	}

	private void InitTarget(WsTarget target, Vector3 position, float speed, Vector3 startPos, bool isLeft)
	{
		target.gameObject.SetActiveRecursively(true);
		target.From = position;
		// The path end mirrors the start across x = 0, and the two-argument constructor leaves z
		// at 0.
		target.To = new Vector3(-position.x, position.y);
		target.SetSpeed(speed);
		target.SetLeft(isLeft);
		target.gameObject.transform.position = startPos;
	}

	private Vector3 GetStartPos(Vector3 position)
	{
		float randomPos = Random.Range(-0.3f, 0.3f);
		return new Vector3(randomPos, position.y, position.z);
	}

	public void HitTarget(WsTarget target)
	{
		hitTarget = true;

		// Counters and the next wave advance only when no target still reports IsUsing; the split
		// runs for every hit.
		if (HitAllTargets())
		{
			coinCount++;
			boxCount++;
			RefreshTarget(1.5f);
		}

		target.gameObject.SetActiveRecursively(false);
		FoodSplit foodSplit = foodSplits[target.index];
		foodSplit.Split(target.gameObject.transform.position);
	}

	private void UpdateLevel()
	{
		ModeInfo modeInfo = GameData.Instance.GetModeInfo(Singleton<GameContext>.Instance.og_success_count);
		positions[0].y = modeInfo.Y_min;
		positions[1].y = modeInfo.Y_max;
		foodSpeed = Random.Range(modeInfo.FoodSpeed_Min, modeInfo.FoodSpeed_Max);

		// Example with Index_min 1 and Index_max 4: index1 is 1 to 4 and delta is 1 or 2. With
		// index1 4 and delta 1, index2 is 5 % 5 = 0, which is then lifted to 1.
		index1 = Random.Range(modeInfo.Index_min, modeInfo.Index_max + 1);
		int delta = Random.Range(1, modeInfo.Index_max - modeInfo.Index_min);
		index2 = (index1 + delta) % (modeInfo.Index_max + 1);
		if (index2 < modeInfo.Index_min)
		{
			index2 += modeInfo.Index_min;
		}
	}

	private void RefreshTarget(float delay)
	{
		// Level data is rolled now, before the delay, so the coming wave already uses the new band
		// and speed.
		UpdateLevel();
		StartCoroutine(RefreshTargetLater(delay));
	}

	IEnumerator RefreshTargetLater(float delay)
	{
		yield return new WaitForSeconds(delay);

		input.wsKnife.Reset();
		hitTarget = false;
		isKnifeDown = false;

		// A box shows when the counter reaches one below its limit: with boxNum 6 that is boxCount
		// 5. After that the count and the limit are rerolled.
		showBox = (boxCount % boxNum == boxNum - 1);
		showCoin = (coinCount % coinNum == coinNum - 1);
		if (showBox)
		{
			boxNum = Random.Range(6, 11);
			boxCount = 0;
		}
		if (showCoin)
		{
			coinNum = Random.Range(3, 6);
			coinCount = 0;
		}
		goCoin.SetActiveRecursively(false);
		goBox.SetActiveRecursively(false);

		//refreash
		float prob = Random.Range(0, 1.0f);
		// With twoTargetProb 0.2, draws below 0.8 give one target. Coin and box waves always use
		// one target, so the pickup has a single start point.
		if (prob < 1.0 - twoTargetProb || showBox || showCoin)
		{
			RefreshOneTarget();
		}
		else
		{
			RefreshTwoTarget();
		}
	}

	private void RefreshOneTarget()
	{
		WsTarget target = GetTarget(1);

		float speed = GetSpeed();
		float height = Random.Range(positions[0].y, positions[1].y);
		if (showCoin || showBox)
		{
			height = Random.Range(1.2f, 1.4f);
		}
		Vector3 position = new Vector3(positions[0].x, height, 0);

		// Range(1, 3) yields 1 or 2, so each direction is equally likely.
		int randomLeft = Random.Range(1, 3);
		Vector3 startPos = GetStartPos(position);
		InitTarget(target, position, speed, startPos, (randomLeft % 2 == 0));

		ShowCoinOrBox(startPos);
	}

	private void RefreshTwoTarget()
	{
		// 获取刷新的两个刀头
		WsTarget target1 = GetTarget(1);
		WsTarget target2 = GetTarget(2);

		float speed = GetSpeed();

		// The second target starts 0.2 to 0.4 above the first and shares its x.
		float height1 = Random.Range(positions[0].y, positions[0].y + 0.2f);
		float height2 = Random.Range(height1 + 0.2f, height1 + 0.4f);
		Vector3 position1 = new Vector3(positions[0].x, height1, 0);
		Vector3 position2 = new Vector3(positions[0].x, height2, 0);

		Vector3 startPos1 = GetStartPos(position1);
		Vector3 startPos2 = new Vector3(startPos1.x, position2.y, position2.z);

		InitTarget(target1, position1, speed, startPos1, true); // 1左2右
		InitTarget(target2, position2, speed, startPos2, false); // 1左2右
	}

	private void ShowCoinOrBox(Vector3 position)
	{
		// When both are due, only the box is placed.
		if (showBox)
		{
			goBox.transform.position = position + new Vector3(Random.Range(-0.3f, 0.3f), 0.4f, 0);
			goBox.SetActiveRecursively(true);
		}
		else if (showCoin)
		{
			goCoin.transform.position = position + new Vector3(Random.Range(-0.3f, 0.3f), 0.4f, 0);
			goCoin.SetActiveRecursively(true);
		}
	}

	private bool HitAllTargets()
	{
		for (int i = 0; i < targets.Length; i++)
		{
			if (targets[i].IsUsing)
			{
				return false;
			}
		}

		return true;
	}

	public void Failed()
	{
		SingletonScript<CameraManager>.Instance.Shake(0.2f, 0.4f);
		SingletonScript<Handler>.Instance.HandleDelay(delegate
		{
			SingletonScript<GameManager>.Instance.OnFail();
		}, 0.2f, true);
	}

	public void KnifeDown()
	{
		// Only the first stroke of each wave counts; the flag is cleared by OnStart and by each
		// refresh.
		if (!isKnifeDown)
		{
			isKnifeDown = true;

			if (HitAllTargets())
			{
				return;
			}
			else
			{
				HideAllTarget();
				Failed();
			}
		}
	}

	private void HideAllTarget()
	{
		for (int i = 0; i < targets.Length; i++)
		{
			targets[i].IsUsing = false;
			targets[i].gameObject.SetActiveRecursively(false);
		}
		goCoin.SetActiveRecursively(false);
		goBox.SetActiveRecursively(false);
	}
}

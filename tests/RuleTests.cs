using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using jalriNor.Excel;
using DayState = jalriNor.Achievements.AbsDaily.DailyState;

/// <summary>The rules that the jobs rest on: board faces, the game data, the daily bonus.</summary>
[Collection("InProcess")]
public class RuleTests : InProcess
{
	const long DAY = 24 * 60 * 60;

	static int Gold() => GameData.Instance.GetItemInfo(GameData.ID_GOLD).count;

	[Theory]
	[InlineData(2f, 1.5f, 0f, 1f)]   // steeper than the box's diagonal, above: top
	[InlineData(2f, 0.5f, 0f, -1f)]  // below: bottom
	[InlineData(3f, 1.25f, 1f, 0f)]  // flatter, right: right side
	[InlineData(-1f, 1.25f, -1f, 0f)] // left side
	[InlineData(1f, 1f, 0f, -1f)]    // the centre fits no face: bottom
	public void BoardNormalIsTheFaceHit(float x, float y, float nx, float ny)
	{
		GameObject go = new GameObject("Board");
		go.SetActive(false);
		go.transform.position = new Vector3(1, 1, 0);
		BoardScoreItem board = go.AddComponent<BoardScoreItem>();
		board.bc = go.AddComponent<BoxCollider>();
		board.bc.size = new Vector3(4, 1, 1);
		Assert.Equal(new Vector3(nx, ny, 0), board.GetNormal(new Vector3(x, y, 0)));
	}

	[Fact]
	public void SlotDrawsKnivesByWeight()
	{
		List<KnifeInfo> knives = GameData.Instance.GetKnifeInfos();
		float total = knives.Sum(k => k.weight);
		Dictionary<string, int> drawn = knives.ToDictionary(k => k.ID, k => 0);
		const int draws = 20000;
		for (int i = 0; i < draws; i++) drawn[GameData.Instance.RandomKinfeInfo().ID]++;
		foreach (KnifeInfo knife in knives)
			Assert.InRange(drawn[knife.ID] / (float)draws, knife.weight / total - 0.015f, knife.weight / total + 0.015f);
	}

	[Fact]
	public void DataRulesModesCapsSaveMeAndDailySwap()
	{
		GameData data = GameData.Instance;
		Assert.Equal("mode_03", data.GetModeInfo(3).id);
		Assert.Equal("mode_07", data.GetModeInfo(50).id); // higher counts keep the last row
		data.UpdateItemInfo("KnifeInfo_00", 1);
		Assert.Equal(1, data.GetItemInfo("KnifeInfo_00").count); // capped at count_limit
		Assert.True(data.SaveMe());
		Assert.True(data.SaveMe());
		Assert.False(data.SaveMe()); // 10 left: not charged
		Assert.Equal(10, Gold());
		data.RewardDaily(2); // day 3 gives the dagger
		Assert.True(data.GetKnifeInfo("KnifeInfo_01").IsOwned());
		Assert.Equal(10, Gold());
		data.RewardDaily(2); // owned: its option, 60 gold
		Assert.Equal(70, Gold());
	}

	[Fact]
	public void ReopeningKeepsOwnedCountsAndRestoresDataColumns()
	{
		GameData.Instance.UpdateItemInfo(GameData.ID_GOLD, 25);
		ItemInfo gold = GameData.Instance.GetItemInfo(GameData.ID_GOLD);
		gold.count_limit = 5;
		GameData.Instance.Update(gold);
		GameData.Clear();
		gold = GameData.Instance.GetItemInfo(GameData.ID_GOLD);
		Assert.Equal(75, gold.count);
		Assert.Equal(99999, gold.count_limit);
	}

	[Fact]
	public void TimedGiftAfterARestartPaysTheStepItWasArmedFor()
	{
		// The saved timer is read before the first frame could post it.
		TimeProvider time = new GameObject("TimeProvider").AddComponent<TimeProvider>();
		time.SetBgTimer(new TimeProvider.BgTimer { key = GameSession.SESSION, time = System.DateTime.UtcNow.AddMinutes(-1), tag = "1" });
		jalriNor.Cs.Singleton<jalriNor.Cs.DoodleLegion>.Instance.Get<jalriNor.Legion.Routers.IRouter>().RegisterProvider("PROVIDER_TIME", time);
		GameSession session = new GameObject("GameSession").AddComponent<GameSession>();
		session.Init();
		Assert.True(session.IsAvaible());
		Assert.Equal(20, session.Reward().count); // the second step
		Assert.Equal(70, Gold());
		Assert.Equal("2", session.bgTimerItem.tag);
	}

	[Fact]
	public void DailyFollowsTheServerDays()
	{
		Daily daily = new Daily();
		long start = 1699956000; // 2023-11-14 10:00 UTC
		Assert.True(daily.FromServer(start)); // the first time: day 1
		Assert.Equal(DayState.Available, daily.GetDailyState(0));
		Assert.False(daily.RewardOne(1));
		Assert.True(daily.RewardOne(0));
		Assert.False(daily.RewardOne(0));
		Assert.Equal(70, Gold());
		Assert.False(daily.FromServer(start + 3600)); // same day: nothing new
		Assert.True(daily.FromServer(start + DAY));
		Assert.Equal(DayState.Available, daily.GetDailyState(1));
		Assert.True(daily.RewardOne(1));
		Assert.True(daily.FromServer(start + 3 * DAY)); // a gap: day 1 again
		Assert.Equal(DayState.Available, daily.GetDailyState(0));
		Assert.Equal(DayState.Unavailable, daily.GetDailyState(1));
		for (int day = 0; day < 7; day++)
		{
			Assert.True(day == 0 || daily.FromServer(start + (3 + day) * DAY));
			Assert.True(daily.RewardOne(day));
		}
		Assert.True(daily.FromServer(start + 10 * DAY)); // after day 7: day 1 again
		Assert.Equal(DayState.Available, daily.GetDailyState(0));
		Assert.Equal(DayState.Unavailable, daily.GetDailyState(6));
	}
}

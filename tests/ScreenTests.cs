using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The menu screens' jobs, played through the player as a person plays them.</summary>
public class ScreenTests
{
	/// <summary>Runs SQL on the run's game.db, with the values as @p0, @p1, ...; returns the first value read.</summary>
	static object Db(GameRun game, string sql, params object[] values)
	{
		using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + Path.Combine(game.DataDir, "game.db")))
		using (SQLiteCommand command = new SQLiteCommand(sql, connection))
		{
			connection.Open();
			for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
			return command.ExecuteScalar();
		}
	}

	/// <summary>The string pref of the key in prefs.txt (lines "type TAB key TAB value").</summary>
	static string Pref(GameRun game, string key)
	{
		return File.ReadAllLines(Path.Combine(game.DataDir, "prefs.txt")).Select(line => line.Split('\t')).Single(p => p[1] == key)[2];
	}

	static void SetPref(GameRun game, string key, string value)
	{
		string file = Path.Combine(game.DataDir, "prefs.txt");
		File.WriteAllLines(file, File.ReadAllLines(file).Select(line => line.StartsWith("s\t" + key + "\t") ? "s\t" + key + "\t" + value : line));
	}

	/// <summary>The screens in order: [0] after the start, [i] after the i-th command.</summary>
	static string[] Screens(string output)
	{
		return output.Split("\n> ");
	}

	[Fact]
	public void MainMenuArrowsAndModeButtonsChooseTheMode()
	{
		using (GameRun game = new GameRun())
		{
			File.WriteAllText(Path.Combine(game.DataDir, "prefs.txt"), "i\tST_MAX_SCORE_JUMP\t7\n");
			string[] screens = Screens(game.Play("tap main_page_right", "tap main_page_right", "tap main_page_right", "tap main_page_right",
				"tap main_page_left", "tap main_page_green", "back", "back", "tap main_page_modes_fruit_nomarl", "back"));
			Assert.Contains("main_page_modes_flip_play,", screens[0]);
			// The arrows change the game behind the menu, wrapping over the four modes both ways.
			string[] games = screens.Select(screen => Regex.Match(screen, "game: (\\w+)").Groups[1].Value).ToArray();
			Assert.Equal(new[] { "FlipGame", "GameThree", "ShootFruitsGame", "JumpGame", "FlipGame", "JumpGame" }, games.Take(6));
			// Green plays the chosen mode; back on the menu (after the daily panel) it shows as selected.
			Assert.Contains("== PlayingState ==", screens[6]);
			Assert.Contains("game: JumpGame", screens[6]);
			Assert.Contains("== MainState ==", screens[8]);
			Assert.Contains("main_page_modes_flip_nomarl, main_page_modes_fruit_nomarl, main_page_modes_target_nomarl, main_page_modes_jump_play,", screens[8]);
			// A mode button selects and plays its mode, showing that mode's best, not the last one's.
			Assert.Contains("== PlayingState ==", screens[9]);
			Assert.Contains("game: GameThree", screens[9]);
			Assert.Contains("playing_num_best: 7", screens[6]);
			Assert.Contains("playing_num_best: 0", screens[9]);
			Assert.Contains("main_page_modes_flip_nomarl, main_page_modes_fruit_play, main_page_modes_target_nomarl, main_page_modes_jump_nomarl,", screens[10]);
		}
	}

	[Fact]
	public void KnifeListEquipsAnOwnedKnifeAndSendsALockedOneToTheSlot()
	{
		using (GameRun game = new GameRun())
		{
			game.Play();
			Db(game, "UPDATE ItemInfo SET count=@p0 WHERE ID=@p1", 1, "KnifeInfo_01");
			string[] screens = Screens(game.Play("tap main_page_knife/main_page_yellow", "tap KnifeInfo001/knife_owed/knife_owed", "back", "back",
				"tap main_page_knife/main_page_yellow", "tap KnifeInfo002/knife_owed/knife_owed"));
			Assert.Contains("knife_equipped, KnifeInfo001/knife_owed/knife_owed,", screens[1]);
			Assert.Contains("== PlayingState ==", screens[2]);
			Assert.Equal("KnifeInfo_01", Pref(game, "DEFAULT_KNIFE_ID"));
			Assert.Contains("KnifeInfo000/knife_owed/knife_owed, knife_equipped, KnifeInfo002", screens[5]);
			Assert.Contains("== SlotState ==", screens[6]);
		}
	}

	[Fact]
	public void SlotSpendsGoldForAKnifeAndGivesANewOneAfterFiveDuplicates()
	{
		using (GameRun game = new GameRun())
		{
			// Short of gold: the shop.
			Assert.Contains("== ShopState ==", GameRun.After(game.Play("tap main_page_slot/main_page_yellow", "tap slot_bashou_btn"), "tap slot_bashou_btn"));
			// The draw is random; an owned knife that outweighs all others makes each draw a duplicate.
			Db(game, "INSERT INTO KnifeInfo (ID, name, model_id, weight, knife_order, tag) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
				"KnifeInfo_99", "Heavy", "knife_00", int.MaxValue, -1, "");
			Db(game, "INSERT INTO ItemInfo (ID, icon, count, count_limit) VALUES (@p0, @p1, @p2, @p3)", "KnifeInfo_99", "UI/all.knife_00", 1, 1);
			Db(game, "UPDATE ItemInfo SET count=@p0 WHERE ID='item02'", 450);
			string[] spins = Enumerable.Repeat(new[] { "tap slot_bashou_btn", "wait 2", "tap collect_ok" }, 5).SelectMany(c => c).ToArray();
			string[] screens = Screens(game.Play(new[] { "tap main_page_slot/main_page_yellow" }
				.Concat(spins).Concat(new[] { "tap slot_bashou_btn", "wait 2", "tap slot_play" }).ToArray()));
			// Each duplicate: 100 gold spent, the popup gives 40 back.
			for (int i = 0; i < 5; i++)
			{
				Assert.Contains("main_page_num_gold: " + (350 - 60 * i), screens[2 + 3 * i]);
				Assert.Contains("collect_num: 40", screens[3 + 3 * i]);
				Assert.Contains("main_page_num_gold: " + (390 - 60 * i), screens[4 + 3 * i]);
			}
			// The sixth spin (gold 150) costs 100 and gives the first knife not owned, to play.
			Assert.Contains("main_page_num_gold: 50", screens[17]);
			Assert.Contains("slot_play", screens[18]);
			Assert.DoesNotContain("CollectState", screens[18]);
			Assert.Contains("== PlayingState ==", screens[19]);
			Assert.Equal(1L, Db(game, "SELECT count FROM ItemInfo WHERE ID=@p0", "KnifeInfo_01"));
			Assert.Equal(50L, Db(game, "SELECT count FROM ItemInfo WHERE ID=@p0", "item02"));
			// All owned: the toast, no gold spent.
			Db(game, "UPDATE ItemInfo SET count=@p0 WHERE ID LIKE 'KnifeInfo%'", 1);
			string all = GameRun.After(game.Play("tap main_page_slot/main_page_yellow", "tap slot_bashou_btn"), "tap slot_bashou_btn");
			Assert.Contains("main_page_num_gold: 50", all);
			Assert.Contains("[platform] Toast All knives are unlocked!", game.Log);
		}
	}

	[Fact]
	public void DailyBonusIsClaimedOnceADayAndStartsAgainAfterAGap()
	{
		using (GameRun game = new GameRun())
		{
			string[] claim = { "tap main_page_gift/main_page_blue", "tap dailyreward_today", "tap collect_ok" };
			// The first start makes day 1 available: claimed once for 20 gold.
			string[] screens = Screens(game.Play(claim));
			Assert.Contains("collect_num: 20", screens[2]);
			Assert.Contains("== DailyState ==", screens[3]);
			Assert.Contains("main_page_num_gold: 70", screens[3]);
			Assert.DoesNotContain("dailyreward_today", screens[3]);
			// The same day, after a restart: nothing to claim.
			Assert.DoesNotContain("dailyreward_today", Screens(game.Play(claim[0]))[1]);
			// A day later: day 2, 30 gold.
			SetPref(game, "DAILY_LAST_DATE", (long.Parse(Pref(game, "DAILY_LAST_DATE")) - TimeSpan.TicksPerDay).ToString());
			screens = Screens(game.Play(claim));
			Assert.Contains("collect_num: 30", screens[2]);
			Assert.Contains("main_page_num_gold: 100", screens[3]);
			// Two days later: day 1 again.
			SetPref(game, "DAILY_LAST_DATE", (long.Parse(Pref(game, "DAILY_LAST_DATE")) - 2 * TimeSpan.TicksPerDay).ToString());
			screens = Screens(game.Play(claim));
			Assert.Contains("collect_num: 20", screens[2]);
			Assert.Contains("main_page_num_gold: 120", screens[3]);
		}
	}

	[Fact]
	public void TimedGiftCountsDownPaysWhenDueAndArmsTheNextStep()
	{
		using (GameRun game = new GameRun())
		{
			// The first gift is due in 5 minutes.
			Assert.Matches("main_page_txt: 00:0(4:[0-5]\\d|5:00)\n", GameRun.After(game.Play("wait 0.1"), "wait 0.1"));
			SetPref(game, "BG_TIMER_SESSION", DateTime.UtcNow.AddMinutes(-1).Ticks + "|0");
			string[] screens = Screens(game.Play("tap main_page_gift/main_page_blue", "tap dailyreward_get", "tap collect_ok", "tap main_page_back"));
			Assert.DoesNotContain("main_page_txt", screens[0]);
			Assert.Contains("collect_num: 10", screens[2]);
			// Claimed: 10 gold, and the second gift is due in 10 minutes, also after a restart.
			Assert.Matches("main_page_num_gold: 60\nmain_page_txt: 00:(09:[0-5]\\d|10:00)\n", screens[4]);
			Assert.Matches("main_page_num_gold: 60\nmain_page_txt: 00:(09:[0-5]\\d|10:00)\n", GameRun.After(game.Play("wait 0.1"), "wait 0.1"));
			Assert.EndsWith("|1", Pref(game, "BG_TIMER_SESSION"));
		}
	}

	[Fact]
	public void OptionsKeepSoundAndNotificationOffAcrossARestart()
	{
		using (GameRun game = new GameRun())
		{
			game.Play("tap main_page_setting", "tap option_soundon/option_onbutton", "tap option_notificationon/option_onbutton");
			Assert.Contains("[sound] btn", game.Log);
			string screen = GameRun.After(game.Play("tap main_page_setting"), "tap main_page_setting");
			Assert.Contains("option_soundoff/option_offbutton, option_notificationoff/option_offbutton", screen);
			Assert.DoesNotContain("[sound]", game.Log);
		}
	}

	[Fact]
	public void BackKeyOnMainMenuAsksToQuit()
	{
		using (GameRun game = new GameRun())
		{
			string[] screens = Screens(game.Play("back", "tap quite_nobutton", "back", "tap quite_yesbutton", "screen"));
			Assert.Contains("== QuitState ==", screens[1]);
			Assert.Contains("== MainState ==", screens[2]);
			Assert.Contains("== QuitState ==", screens[3]);
			// Yes ends the game before the next command.
			Assert.Equal(5, screens.Length);
			Assert.StartsWith("tap quite_yesbutton\n", screens[4]);
		}
	}

	[Fact]
	public void TopBarGoldFollowsEachChange()
	{
		using (GameRun game = new GameRun())
		{
			// Add opens the shop, back returns to the screen before.
			string[] screens = Screens(game.Play("tap main_page_slot/main_page_yellow", "tap main_page_addbutton", "tap main_page_back"));
			Assert.Contains("== ShopState ==", screens[2]);
			Assert.Contains("== SlotState ==", screens[3]);
			Db(game, "UPDATE ItemInfo SET count=@p0 WHERE ID='item02'", 90);
			screens = Screens(game.Play("tap main_page_gift/main_page_blue", "tap dailyreward_today", "tap collect_ok", "tap main_page_back",
				"tap main_page_slot/main_page_yellow", "tap slot_bashou_btn"));
			// The daily claim adds 20 on the daily panel and the menu, the slot takes 100.
			Assert.Contains("main_page_num_gold: 90", screens[0]);
			Assert.Contains("main_page_num_gold: 110", screens[3]);
			Assert.Contains("main_page_num_gold: 110", screens[4]);
			Assert.Contains("main_page_num_gold: 10", screens[6]);
		}
	}
}

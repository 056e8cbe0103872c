using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

/// <summary>
/// The four modes, their pickups and the second chance, played through the player. Flip mode
/// always starts the knife on the middle of its table, so its throws are typed up front; the
/// other modes place their targets at random (the engine stand-in's Random is not seeded), so
/// those tests read each screen and aim the next swipe from the knife at the printed target.
/// </summary>
public class ModeTests
{
	const string UP = "swipe 240 200 240 630", SIDEWAYS = "swipe 100 200 470 200";

	[Fact]
	public void FlipSpinAndUprightLandingScoreLeavingTheFieldFails()
	{
		using (GameRun game = new GameRun())
		{
			// UP turns the knife once (2 points, counted in the air) and lands it upright (1 point);
			// SIDEWAYS sends it off the field, and 3 points end the round at once.
			string output = game.Play("tap main_page_green", UP, "wait 0.3", "wait 2", SIDEWAYS, "wait 2.1");
			Assert.True(Place(GameRun.After(output, UP), "knife")[1] > 600, "the swipe throws the knife up");
			Assert.Equal(2, Number(GameRun.After(output, "wait 0.3"), "playing_score"));
			Assert.Equal(3, Number(GameRun.After(output, "wait 2"), "playing_score"));
			Assert.Equal(3, Number(GameRun.After(output, "wait 2"), "playing_num_best")); // flip's best shows as it is reached
			Assert.Equal(0, Number(GameRun.After(output, "wait 2.1"), "playing_score"));
			Assert.Contains("[sound] cut_right", game.Log);
			Assert.Contains("[sound] cut_wrong", game.Log);
		}
	}

	[Fact]
	public void SliceClearsTheWaveAndFailsWhenTheKnifeFallsWithTargetsLeft()
	{
		using (GameRun run = new GameRun())
		using (LiveGame game = new LiveGame(run.DataDir))
		{
			string screen = game.Do("tap main_page_modes_fruit_nomarl");
			string knife = At(screen, "knife");
			Assert.Equal(1, Number(game.Do("swipe " + knife + " " + At(screen, "targets")), "playing_score"));
			// The next wave: new targets, the knife back at its start.
			screen = game.Do("wait 2");
			Assert.Equal(knife, At(screen, "knife"));
			Assert.Contains("targets at", screen);
			// A flat swipe throws the knife off to the side, under the targets.
			Assert.Equal(0, Number(game.Do("swipe 100 95 400 95", "wait 1"), "playing_score"));
			Assert.Contains("Mode_3_Score 1", game.Quit());
		}
	}

	[Fact]
	public void ShootFruitsThrowThroughTheAppleScoresTheBaseFails()
	{
		using (GameRun run = new GameRun())
		using (LiveGame game = new LiveGame(run.DataDir))
		{
			string screen = game.Do("tap main_page_modes_target_nomarl", "wait 1");
			game.Do("swipe " + At(screen, "knife") + " " + At(screen, "targets"));
			screen = game.Do("wait 1.5");
			Assert.Equal(1, Number(screen, "playing_score"));
			Assert.Contains("targets at", screen);
			// A short lob falls on the stand's floor.
			Assert.Equal(0, Number(game.Do("swipe 100 150 140 190", "wait 1"), "playing_score"));
			string log = game.Quit();
			Assert.Contains("[sound] cut_wrong", log);
			Assert.Contains("Mode_2_Score 1", log);
		}
	}

	[Fact]
	public void JumpLandingOnTheNextBoardScoresAndBringsANewOneFallingFails()
	{
		using (GameRun run = new GameRun())
		using (LiveGame game = new LiveGame(run.DataDir))
		{
			string screen = game.Do("tap main_page_modes_jump_nomarl");
			string knife = At(screen, "knife");
			screen = game.Do(Jump(screen), "wait 1");
			Assert.Equal(1, Number(screen, "playing_score"));
			// The view climbs to the knife on its board; the next board is above it.
			Assert.Equal(knife.Split(' ')[1], At(screen, "knife").Split(' ')[1]);
			Assert.True(Highest(screen)[1] > Place(screen, "knife")[1], "a new board above the knife");
			Assert.Equal(0, Number(game.Do("swipe 240 200 440 200", "wait 1"), "playing_score"));
			Assert.Contains("Mode_1_Score 1", game.Quit());
		}
	}

	/// <summary>
	/// Jump mode puts a coin (1 gold) or a chest (8 to 15) between the knife and the next board,
	/// and the 10th board pays 3 to 9 of its own. The gold each throw brings must match the
	/// pickups whose sounds it logged in flight: "coin", and "coins_drop" for a chest or that
	/// reward; the knife at rest on its new board, beside the new pickup, collects nothing.
	/// </summary>
	[Fact]
	public void CoinAndChestPickupsAddTheirGold()
	{
		using (GameRun run = new GameRun())
		using (LiveGame game = new LiveGame(run.DataDir))
		{
			string screen = game.Do("tap main_page_modes_jump_nomarl");
			int gold = Number(screen, "main_page_num_gold"), coins = 0, chests = 0;
			for (int i = 1; i <= 12; i++)
			{
				string flight = game.Do(Jump(screen));
				screen = game.Do("wait 1");
				Assert.DoesNotContain("[sound] coin", screen);
				string[] log = flight.Split('\n');
				Assert.Equal(i, Number(screen, "playing_score"));
				int coin = Array.FindAll(log, line => line.EndsWith("[sound] coin")).Length;
				int reward = i == 10 ? 1 : 0, chest = Array.FindAll(log, line => line.EndsWith("[sound] coins_drop")).Length - reward;
				int rise = Number(screen, "main_page_num_gold") - gold;
				Assert.InRange(rise - coin, 8 * chest + 3 * reward, 15 * chest + 9 * reward);
				gold += rise;
				coins += coin;
				chests += chest;
			}
			Assert.True(coins > 0 && chests > 0, "a coin and a chest were picked up");
		}
	}

	[Fact]
	public void FailEndsTheRoundBelowSixFromSixTheSaveMePanelOffersASecondChance()
	{
		using (GameRun game = new GameRun())
		{
			// The two "back"s leave the rate panel and the daily bonus that the menu opens next; the
			// 5-second waits let the 10-second timers of the earlier panels run out.
			string output = game.Play("tap main_page_green", UP, "wait 2", SIDEWAYS,
				UP, "wait 2.1", UP, "wait 2.2", UP, "wait 2.3", UP, "wait 2.4", "swipe 100 200 470 201",
				"tap saveme_save", "swipe 100 200 470 202", "tap saveme_save", "swipe 100 200 470 203",
				"tap saveme_save", "tap main_page_back", "back", "wait 8.5", "tap saveme_no",
				"back", "back", "tap main_page_green", UP, "wait 5", UP, "wait 5.1", "swipe 100 200 470 204",
				"wait 9.5", "wait 0.6");
			// 3 points: the round ends at once, no panel, no gold.
			string screen = GameRun.After(output, SIDEWAYS);
			Assert.Contains("== PlayingState ==", screen);
			Assert.Equal(0, Number(screen, "playing_score"));
			Assert.Equal(12, Number(GameRun.After(output, "wait 2.4"), "playing_score"));
			Assert.Contains("saveme_score: 12", GameRun.After(output, "swipe 100 200 470 201"));
			// Each second chance costs 20 of the 50 gold and the round goes on; short of gold, the shop.
			Assert.Contains("saveme_score: 12", GameRun.After(output, "swipe 100 200 470 202"));
			screen = GameRun.After(output, "tap saveme_save");
			Assert.Contains("== ShopState ==", screen);
			Assert.Equal(10, Number(screen, "main_page_num_gold"));
			Assert.Contains("== SaveMeState ==", GameRun.After(output, "tap main_page_back"));
			// The back key does nothing there, and the earlier visits' timers do not end this one.
			Assert.Contains("== SaveMeState ==", GameRun.After(output, "wait 8.5"));
			Assert.DoesNotContain("Exception", game.Log);
			// "No" ends the round: 12 points pay 1 gold, and the rate panel comes the first time.
			screen = GameRun.After(output, "tap saveme_no");
			Assert.Contains("== RateState ==", screen);
			Assert.Equal(11, Number(screen, "main_page_num_gold"));
			// Next round: 6 points bring the panel; after 10 seconds the round ends, no rate panel.
			Assert.Contains("== SaveMeState ==", GameRun.After(output, "wait 9.5"));
			screen = GameRun.After(output, "wait 0.6");
			Assert.Contains("== PlayingState ==", screen);
			Assert.Equal(0, Number(screen, "playing_score"));
			Assert.Equal(11, Number(screen, "main_page_num_gold"));
			Assert.Contains("gold_Consume SaveMe", game.Log);
		}
	}

	static int Number(string screen, string label)
	{
		int start = screen.IndexOf("\n" + label + ": ", StringComparison.Ordinal);
		if (start < 0) throw new ArgumentException("no " + label + " in\n" + screen);
		start += label.Length + 3;
		return int.Parse(screen.Substring(start, screen.IndexOf('\n', start) - start));
	}

	/// <summary>The places printed after "knife at", "targets at" or "gold at", as "X Y".</summary>
	static List<string> Places(string screen, string what)
	{
		int start = screen.IndexOf(what + " at ", StringComparison.Ordinal);
		if (start < 0) throw new ArgumentException("no " + what + " in\n" + screen);
		start += what.Length + 4;
		return new List<string>(screen.Substring(start, screen.IndexOf('\n', start) - start).Split(", "));
	}

	static string At(string screen, string what) => Places(screen, what)[0];

	static int[] Place(string screen, string what) => Array.ConvertAll(At(screen, what).Split(' '), int.Parse);

	/// <summary>The highest target on the screen: in jump mode, the next board.</summary>
	static int[] Highest(string screen)
	{
		List<string> places = Places(screen, "targets");
		places.Sort((a, b) => int.Parse(b.Split(' ')[1]).CompareTo(int.Parse(a.Split(' ')[1])));
		return Array.ConvertAll(places[0].Split(' '), int.Parse);
	}

	/// <summary>The swipe that lands the knife on the next board: aimed 15 pixels below its middle
	/// (tried by hand: from 10 to 20 below, every throw of a thousand landed).</summary>
	static string Jump(string screen)
	{
		int[] board = Highest(screen);
		return "swipe " + At(screen, "knife") + " " + board[0] + " " + (board[1] - 15);
	}
}

/// <summary>
/// The player in a process of its own, typed one command at a time, so that a test can read a
/// screen before it chooses the next command. Its log (standard error) is joined to the screens
/// by the shell, so each command's output holds the lines the game logged while it ran.
/// </summary>
sealed class LiveGame : IDisposable
{
	readonly Process process;
	readonly StringBuilder all = new StringBuilder();

	public LiveGame(string dataDir)
	{
		ProcessStartInfo info = new ProcessStartInfo("sh")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		info.ArgumentList.Add("-c");
		info.ArgumentList.Add("exec dotnet \"$0\" --data \"$1\" 2>&1");
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "player.dll"));
		info.ArgumentList.Add(dataDir);
		process = Process.Start(info);
	}

	/// <summary>Types the commands; returns the output of the last one: its log lines, then the screen.</summary>
	public string Do(params string[] commands)
	{
		// A "screen" after the commands marks where their output ends.
		foreach (string command in commands) process.StandardInput.WriteLine(command);
		process.StandardInput.WriteLine("screen");
		StringBuilder output = new StringBuilder();
		string line;
		while ((line = process.StandardOutput.ReadLine()) != null && line != "> screen") output.Append(line).Append('\n');
		all.Append(output);
		return GameRun.After(output.ToString(), commands[commands.Length - 1]);
	}

	/// <summary>Ends the game; returns all it printed and logged.</summary>
	public string Quit()
	{
		process.StandardInput.Close();
		all.Append(process.StandardOutput.ReadToEnd());
		if (!process.WaitForExit(120000)) process.Kill();
		return all.ToString();
	}

	public void Dispose()
	{
		if (!process.HasExited) Quit();
		process.Dispose();
	}
}

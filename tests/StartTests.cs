/*
 * Starts a fresh run, asks for one screen, and checks it opens on loading, then reaches the main
 * menu showing 50 gold and writes game.db.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsLoadingThenMainMenuWithGold()
	{
		using (GameRun game = new GameRun())
		{
			string output = game.Play("screen");
			Assert.StartsWith("== LoadingState ==", output);
			Assert.Contains("main_page_num_gold: 50", GameRun.After(output, "screen"));
			Assert.Contains("== MainState ==", GameRun.After(output, "screen"));
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(game.DataDir, "game.db")));
		}
	}
}

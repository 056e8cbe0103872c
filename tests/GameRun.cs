using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Plays the game as a person does: the player program in a process of its own, a fresh data
/// folder, commands typed on its standard input; what it printed comes back.
/// </summary>
public sealed class GameRun : IDisposable
{
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "knife-test-" + Guid.NewGuid().ToString("N"));

	public GameRun()
	{
		Directory.CreateDirectory(DataDir);
	}

	/// <summary>Starts the game, types the commands, then quits; returns the screen output.</summary>
	public string Play(params string[] commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "player.dll"));
		info.ArgumentList.Add("--data");
		info.ArgumentList.Add(DataDir);
		using (Process process = Process.Start(info))
		{
			System.Threading.Tasks.Task<string> log = process.StandardError.ReadToEndAsync();
			System.Threading.Tasks.Task<string> output = process.StandardOutput.ReadToEndAsync();
			foreach (string command in commands) process.StandardInput.WriteLine(command);
			process.StandardInput.WriteLine("quit");
			process.StandardInput.Close();
			if (!process.WaitForExit(120000)) { process.Kill(); throw new TimeoutException("the game did not end"); }
			Log = log.Result;
			return output.Result;
		}
	}

	/// <summary>What the game logged on standard error in the last run.</summary>
	public string Log;

	/// <summary>The screen printed after the command, up to the next one.</summary>
	public static string After(string output, string command)
	{
		int start = output.LastIndexOf("> " + command + "\n", StringComparison.Ordinal);
		if (start < 0) throw new ArgumentException("no command " + command + " in\n" + output);
		int end = output.IndexOf("\n> ", start + 1, StringComparison.Ordinal);
		return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
	}

	public void Dispose()
	{
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}

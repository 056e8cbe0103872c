using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Base of the tests that run the game's code in this process. They share static state (prefs,
/// singletons, the engine), so their classes all sit in the collection "InProcess" and run one
/// after another, each with a fresh engine and data folder.
/// </summary>
public abstract class InProcess : IDisposable
{
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "knife-unit-" + Guid.NewGuid().ToString("N"));

	protected InProcess()
	{
		GameData.Clear();
		EngineLoop.Reset();
		Application.persistentDataPath = dataDir;
	}

	public void Dispose()
	{
		GameData.Clear();
		EngineLoop.Reset();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}

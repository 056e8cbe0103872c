/*
 * Tests that run the game's sound, context, camera and image-effect classes inside the test
 * process and move time forward with EngineLoop.Frame or EngineLoop.Run. Each class inherits
 * InProcess, which clears GameData and resets EngineLoop before and after every test, so
 * singletons and prefs start fresh. The sound tests read the sound setting from the GameContext
 * singleton. The context tests save prefs, then reset the engine so that a new GameContext has to
 * read them back from the data folder.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using jalriNor.Cs;

/// <summary>The jobs that the game's own classes do in process: sound, the game context, image effects.</summary>
[Collection("InProcess")]
public class JobTests : InProcess
{
	/// <summary>A SoundManager built as the player's Loading scene builds it: one AudioSource child a sound.</summary>
	static SoundManager Sounds(int count)
	{
		GameObject manager = new GameObject("SoundManager");
		// The object stays inactive while its sources are added, so the SoundManager's Awake or
		// OnEnable cannot run until SetActive(true). By then audioSources is full.
		manager.SetActive(false);
		SoundManager sounds = manager.AddComponent<SoundManager>();
		for (int i = 0; i < count; i++)
		{
			GameObject source = new GameObject("s" + i);
			source.transform.parent = manager.transform;
			AudioSource audio = source.AddComponent<AudioSource>();
			// Each clip lasts 0.5 seconds, so the 0.6-second run further down outlasts it.
			audio.clip = new AudioClip("s" + i, 0.5f);
			sounds.audioSources.Add(audio);
		}
		manager.SetActive(true);
		return sounds;
	}

	[Fact]
	public void EffectsAreCappedPooledAndSilencedBySoundSetting()
	{
		Singleton<GameContext>.Instance.setting_sound = true;
		// There are 101 sources, s0 to s100, and 101 plays against a cap of 100. That forces
		// exactly one eviction, and it falls on s0, the first one played.
		SoundManager sounds = Sounds(101);
		for (int i = 0; i <= 100; i++) sounds.PlayEffect("s" + i);
		Assert.Equal(100, sounds.currentEffects.Count);
		Assert.False(sounds.IsPlaying("s0")); // the oldest stopped for the 101st
		Assert.True(sounds.IsPlaying("s1") && sounds.IsPlaying("s100"));

		// At a position: a pooled copy plays there and goes back to the pool after its clip.
		sounds.PlayEffect("s1", new Vector3(1, 2, 3));
		// The first pooled copy is still playing, so this second call adds a new pool item instead
		// of reusing it. That gives a pool count of 2.
		sounds.PlayEffect("s1", new Vector3(1, 2, 3));
		AudioSourceRecycle pool = sounds.audioSourceRecycles[0];
		AudioSourceRecycle.AudioRecycleItem item = pool.recycleItems[0];
		Assert.Equal(2, pool.recycleItems.Count);
		Assert.True(item.isUsing && item.audio.isPlaying && item.audio != sounds.GetAudioSource("s1"));
		Assert.Equal(new Vector3(1, 2, 3), item.audio.transform.position);
		Assert.Contains(item.audio, sounds.currentEffects);
		// Running 0.6 seconds lets the 0.5-second clip end, which sends the item back to the pool.
		EngineLoop.Run(0.6f);
		Assert.False(item.isUsing || item.audio.isPlaying || sounds.currentEffects.Contains(item.audio));
		sounds.PlayEffect("s1", Vector3.zero);
		// The pool does not grow because a free item is reused, and the next assert shows it is
		// item 0.
		Assert.Equal(2, pool.recycleItems.Count);
		Assert.True(item.isUsing);

		// With sound off, PlayEffect must not start anything. s0 is a fair probe because it was
		// stopped when it was evicted.
		Singleton<GameContext>.Instance.setting_sound = false;
		sounds.PlayEffect("s0");
		Assert.False(sounds.IsPlaying("s0"));
	}

	[Fact]
	public void SoundOperatorPausesContinuesAndStops()
	{
		AudioSource[] sources = new AudioSource[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject go = new GameObject("op" + i);
			sources[i] = go.AddComponent<AudioSource>();
			sources[i].clip = new AudioClip("op", 10f);
			go.AddComponent<SoundOperator>().ignoreOperator = i == 2;
		}
		// Sources only register in Start, so the frame has to run before any event is posted.
		EngineLoop.Frame(); // Start finds the source and registers
		sources[0].Play();
		sources[2].Play();
		DoodleLegion legion = Singleton<DoodleLegion>.Instance;
		legion.EventPost(SoundOperator.OperatorType.Pause);
		Assert.False(sources[0].isPlaying);
		Assert.True(sources[2].isPlaying); // ignores operators
		legion.EventPost(SoundOperator.OperatorType.Continue);
		Assert.True(sources[0].isPlaying);
		Assert.False(sources[1].isPlaying); // it was not playing when paused
		legion.EventPost(SoundOperator.OperatorType.Pause);
		// Pause, Stop, then Continue: the stop clears what the pause remembered, so nothing
		// resumes. s2 keeps playing because it ignores operators.
		legion.EventPost(SoundOperator.OperatorType.Stop);
		legion.EventPost(SoundOperator.OperatorType.Continue);
		Assert.False(sources[0].isPlaying); // a stop cancels the continue
		Assert.True(sources[2].isPlaying);
	}

	[Fact]
	public void GameContextKeepsTypedValuesPrefsAndListeners()
	{
		GameContext context = new GameContext();
		context.SetKv("k", 5);
		context.SetKv("k", "text");
		// The updater reads the int slot, 5, and writes 6. The string slot set just before it is a
		// separate value and stays untouched.
		context.SetKv<int>("k", v => v + 1);
		Assert.Equal(6, context.GetKv<int>("k"));
		Assert.Equal("text", context.GetKv<string>("k"));
		Assert.Equal(2.5f, context.GetKv("none", 2.5f));
		Assert.True(context.ContainsKey<float>("none")); // a read default is kept

		List<string> heard = new List<string>();
		Action<string, int, int, object[]> listener = (key, old, now, m) => heard.Add(key + ":" + old + ">" + now);
		context.RegisterKvListener("k", listener);
		context.RegisterKvListener("p", listener);
		context.SetKv("k", 7);
		context.SetKvPref("p", 3);
		context.SetKvPref("p", 4);
		context.UnregisterKvListener("k", listener);
		context.SetKv("k", 8);
		// The first pref change reports 0 as its old value, because nothing was stored yet. The
		// set to 8 is missing because the listener was removed first.
		Assert.Equal(new[] { "k:6>7", "p:0>3", "p:3>4" }, heard);

		context.SetKvPref("s", "saved");
		context.SetKvPref("f", 1.5f);
		context.setting_sound = false;
		EngineLoop.Reset(); // forgets the cached prefs: they are read again from the file
		GameContext again = new GameContext();
		Assert.Equal(4, again.GetKvPref<int>("p"));
		Assert.Equal("saved", again.GetKvPref<string>("s"));
		Assert.Equal(1.5f, again.GetKvPref<float>("f"));
		Assert.False(again.setting_sound); // a saved setting is not reset
		Assert.True(again.setting_music);
		Assert.Equal(0, again.GetKv<int>("k")); // in-memory values are not kept
	}

	[Fact]
	public void GameContextReachesValuesByKeyAndAnswers()
	{
		GameContext context = new GameContext();
		context.st_max_score_jump = 12;
		// GetMethodInfo resolves to the property getter, so Invoke needs no arguments.
		Assert.True((bool)context.GetMethodInfo("setting_sound").Invoke(context, null)); // the property
		context.SetValue("og_score", 5); // an in-memory int
		Assert.Equal(5, context.og_score);
		// The upper-case key reaches the same value that st_max_score_jump set.
		Assert.Equal(12, (int)context.GetValue("ST_MAX_SCORE_JUMP")); // an int pref
		context.SetValue("ST_MAX_SCORE_JUMP", 20);
		Assert.Equal(20, context.st_max_score_jump);
		Assert.False((bool)context.GetValue("unknown")); // nothing stored: a bool pref

		context.AddAnwser<int, int>(1, x => x * 2);
		// A second AddAnwser under the same key does not replace the first, so Ask gives 4 * 2 =
		// 8. An unknown key gives default(int), which is 0.
		context.AddAnwser<int, int>(1, x => x * 3); // the first answer stays
		Assert.Equal(8, context.Ask<int, int>(1, 4));
		Assert.Equal(0, context.Ask<int, int>(2, 4));
		context.RemoveAnwser(1);
		context.AddAnwser<string>(1, () => "new");
		Assert.Equal("new", context.Ask<string>(1));
	}

	[Fact]
	public void ShakesThatOverlapLeaveTheCameraWhereItWas()
	{
		GameObject go = new GameObject("CameraManager");
		go.transform.position = new Vector3(0f, 1f, -7f);
		CameraManager manager = go.AddComponent<CameraManager>();
		manager._camera = go.AddComponent<Camera>();
		manager.Shake(0.1f, 0.2f);
		EngineLoop.Run(0.1f);
		// After 0.1 seconds the camera is already moved. The second shake therefore starts from an
		// offset position, and the final assert checks that the camera still returns to the
		// original position, not that offset one.
		manager.Shake(0.2f, 0.4f); // ends after the first
		EngineLoop.Run(0.1f);
		Assert.NotEqual(new Vector3(0f, 1f, -7f), go.transform.position);
		EngineLoop.Run(1f);
		Assert.Equal(new Vector3(0f, 1f, -7f), go.transform.position);
	}

	/// <summary>
	/// The effect keeps its material in a private field, so reflection reads it.
	/// </summary>
	static Material MaterialOf(ImageEffectBase effect) =>
		(Material)typeof(ImageEffectBase).GetField("m_Material", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(effect);

	[Fact]
	public void ImageEffectsPassTheirParametersToTheMaterial()
	{
		GameObject camera = new GameObject("Camera");
		camera.AddComponent<Camera>();
		Shader shader = Shader.Find("Hidden/Effect");
		Texture ramp = new Texture();
		GrayscaleEffect gray = camera.AddComponent<GrayscaleEffect>();
		gray.shader = shader;
		gray.textureRamp = ramp;
		gray.rampOffset = 0.3f;
		ColorCorrectionEffect color = camera.AddComponent<ColorCorrectionEffect>();
		color.shader = shader;
		color.textureRamp = ramp;
		EdgeDetectEffect edge = camera.AddComponent<EdgeDetectEffect>();
		edge.shader = shader;
		edge.threshold = 0.5f;
		// This effect has no shader; the asserts below expect it to disable itself and make no
		// material.
		EdgeDetectEffect noShader = camera.AddComponent<EdgeDetectEffect>();
		EngineLoop.Frame();
		Assert.Same(ramp, MaterialOf(gray).GetTexture("_RampTex"));
		Assert.Equal(0.3f, MaterialOf(gray).GetFloat("_RampOffset"));
		Assert.Same(ramp, MaterialOf(color).GetTexture("_RampTex"));
		// The threshold 0.5 reaches the shader squared: 0.5 * 0.5 = 0.25.
		Assert.Equal(0.25f, MaterialOf(edge).GetFloat("_Treshold"));
		Assert.Same(shader, MaterialOf(edge).shader);
		Assert.False(noShader.enabled);
		Assert.True(MaterialOf(noShader) == null);

		edge.enabled = false; // the material is destroyed, then made again when rendering
		Assert.True(MaterialOf(edge) == null);
		edge.threshold = 0.2f;
		edge.enabled = true;
		EngineLoop.Frame();
		// The value is 0.2 squared, 0.04. It is compared to 6 decimals because the float product
		// is not exact.
		Assert.Equal(0.04f, MaterialOf(edge).GetFloat("_Treshold"), 6);
	}
}

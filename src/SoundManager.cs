/*
 * Gates the shared sound manager's music and effect playback on two boolean settings from
 * GameContext, keeping local flags in step with them. Awake reads both settings once and applies
 * them through OnToggle. It then registers OnToggle as a listener so later changes update the
 * flags, and OnDestroy unregisters the same listeners.
 */
using System;
using jalriNor.Cs;
using jalriNor.Sounds;

public class SoundManager : AbsSoundManager<SoundManager>
{
	public bool playMusic;

	public bool playEffect;

	public SoundManager()
	{
	}

	public override void Awake()
	{
		base.Awake();
		bool kvPref = Singleton<GameContext>.Instance.GetKvPref<bool>("setting_music");
		bool pref = Singleton<GameContext>.Instance.GetKvPref<bool>("setting_sound");
		// Applying the stored values before registering means the flags are correct even if no
		// change event ever arrives.
		this.OnToggle("setting_music", kvPref, kvPref, new object[0]);
		this.OnToggle("setting_sound", pref, pref, new object[0]);
		Singleton<GameContext>.Instance.RegisterKvListener<bool>("setting_music", new Action<string, bool, bool, object[]>(this.OnToggle));
		Singleton<GameContext>.Instance.RegisterKvListener<bool>("setting_sound", new Action<string, bool, bool, object[]>(this.OnToggle));
	}

	private void OnDestroy()
	{
		Singleton<GameContext>.Instance.UnregisterKvListener<bool>("setting_music", new Action<string, bool, bool, object[]>(this.OnToggle));
		Singleton<GameContext>.Instance.UnregisterKvListener<bool>("setting_sound", new Action<string, bool, bool, object[]>(this.OnToggle));
	}

	private void OnToggle(string key, bool oldValue, bool newValue, params object[] messages)
	{
		// Any other key is ignored.
		switch (key)
		{
			case "setting_music":
				this.playMusic = newValue;
				break;
			case "setting_sound":
				this.playEffect = newValue;
				break;
		}
	}

	public override void PlayEffect(string soundName, bool restart = false)
	{
		if (this.playEffect)
		{
			base.PlayEffect(soundName, true);
		}
	}

	public override void PlayMusic(string name)
	{
		if (this.playMusic)
		{
			base.PlayMusic(name);
		}
	}
}

/*
 * Shows on and off switches for music, sound and notifications. A click writes the matching
 * setting on GameContext; OnToggle shows the on or off group for a key, and is registered as a
 * listener for the sound and notification keys. Reset applies the stored sound and notification
 * values through OnToggle so the page opens matching the saved state.
 */
using System;
using UnityEngine;
using jalriNor.Cs;

public class OptionState : jalriNor.Legion.UI.AbsNGUIPanelState
{
    public TopBarHolder topBarHolder;
    public jalriNor.Legion.UI.NGUICompHolder uiHolder;

    public OptionState()
    {
    }

    public override void Init()
    {
        // Uses the same top bar prefab and placement as the main page, over a full-screen options
        // panel.
        this.topBarHolder = (TopBarHolder) this.AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f)));
        this.uiHolder = this.AddCompHolder(new jalriNor.Legion.UI.NGUICompHolder("optionpanel", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f)));
        // The listeners are tied to this instance's OnToggle; Destroy unregisters them with new
        // delegates for the same method.
        Singleton<GameContext>.Instance.RegisterKvListener<bool>("setting_sound", new Action<string, bool, bool, object[]>(this.OnToggle));
        Singleton<GameContext>.Instance.RegisterKvListener<bool>("setting_notify", new Action<string, bool, bool, object[]>(this.OnToggle));
    }

    public override void Destroy()
    {
        base.Destroy();
        Singleton<GameContext>.Instance.UnregisterKvListener<bool>("setting_music", new Action<string, bool, bool, object[]>(this.OnToggle));
        Singleton<GameContext>.Instance.UnregisterKvListener<bool>("setting_sound", new Action<string, bool, bool, object[]>(this.OnToggle));
        Singleton<GameContext>.Instance.UnregisterKvListener<bool>("setting_notify", new Action<string, bool, bool, object[]>(this.OnToggle));
    }

    public override void Reset(params object[] messages)
    {
        this.topBarHolder.Reset(messages);
        this.uiHolder.Reset(messages);
        bool flag1 = (bool) Singleton<GameContext>.Instance.GetKvPref<bool>("setting_music");
        bool flag2 = (bool) Singleton<GameContext>.Instance.GetKvPref<bool>("setting_sound");
        bool flag3 = (bool) Singleton<GameContext>.Instance.GetKvPref<bool>("setting_notify");
        // The stored value is passed as both old and new value, so the display is set by the same
        // path a change takes.
        this.OnToggle("setting_sound", flag2, flag2);
        this.OnToggle("setting_notify", flag3, flag3);
        DoodlePlatform.ShowFeatureview();
    }

    /// <summary>
    /// For each key one group shows and the other hides: true shows the on group, false the off
    /// group. Keys other than the three listed change nothing.
    /// </summary>
    private void OnToggle(string key, bool oldValue, bool newValue, params object[] messages)
    {
        switch (key)
        {
            case "setting_music":
                if (newValue)
                {
                    this.uiHolder.GetChild("option_music/option_musicoff").SetActiveRecursively(false);
                    this.uiHolder.GetChild("option_music/option_musicon").SetActiveRecursively(true);
                }
                else
                {
                    this.uiHolder.GetChild("option_music/option_musicoff").SetActiveRecursively(true);
                    this.uiHolder.GetChild("option_music/option_musicon").SetActiveRecursively(false);
                }
                break;
            case "setting_sound":
                if (newValue)
                {
                    this.uiHolder.GetChild("option_sound/option_soundoff").SetActiveRecursively(false);
                    this.uiHolder.GetChild("option_sound/option_soundon").SetActiveRecursively(true);
                }
                else
                {
                    this.uiHolder.GetChild("option_sound/option_soundoff").SetActiveRecursively(true);
                    this.uiHolder.GetChild("option_sound/option_soundon").SetActiveRecursively(false);
                }
                break;
            case "setting_notify":
                if (newValue)
                {
                    this.uiHolder.GetChild("option_notification/option_notificationoff").SetActiveRecursively(false);
                    this.uiHolder.GetChild("option_notification/option_notificationon").SetActiveRecursively(true);
                    // This case leaves from inside the if; the lines after it are the false
                    // branch.
                    break;
                }
                this.uiHolder.GetChild("option_notification/option_notificationoff").SetActiveRecursively(true);
                this.uiHolder.GetChild("option_notification/option_notificationon").SetActiveRecursively(false);
                break;
        }
    }

    /// <summary>
    /// The button's own name says which way it flips and its parent's name says which setting: the
    /// off button under option_soundoff sets sound to true. Only the setting is written here;
    /// nothing in this method changes the display.
    /// </summary>
    public override void OnClick(GameObject go)
    {
        switch (go.name)
        {
            case "option_offbutton":
                switch (go.transform.parent.name)
                {
                    case "option_musicoff":
                        Singleton<GameContext>.Instance.setting_music = true;
                        break;
                    case "option_soundoff":
                        Singleton<GameContext>.Instance.setting_sound = true;
                        break;
                    case "option_notificationoff":
                        Singleton<GameContext>.Instance.setting_notify = true;
                        break;
                }
                break;
            case "option_onbutton":
                switch (go.transform.parent.name)
                {
                    case "option_musicon":
                        Singleton<GameContext>.Instance.setting_music = false;
                        break;
                    case "option_soundon":
                        Singleton<GameContext>.Instance.setting_sound = false;
                        break;
                    case "option_notificationon":
                        Singleton<GameContext>.Instance.setting_notify = false;
                        break;
                }
                break;
        }
    }

    public override void OnDrag(GameObject go, Vector2 delta)
    {
    }

    public override void OnPress(GameObject go, bool pressed)
    {
    }

    public override void OnHover(GameObject go, bool isOver)
    {
    }
}

/*
 * Drives the main menu: a top bar plus a panel with game mode buttons, a gift timer, a slot entry,
 * a more-games entry and settings. Init builds the holders, caches sprites, sets up two pulsing
 * tweens and registers Update with the handler until Destroy removes it. Reset refreshes the page
 * and queues a short delayed action that shows ads or opens the daily screen. OnClick selects
 * modes through the shared default_game_index in GameContext, which Reset reads to highlight the
 * current mode, and moves to other screens.
 */
using System;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Unity;
using jalriNor.Unity.GameObjects;

public class MainState : jalriNor.Legion.UI.AbsNGUIPanelState
{
    public TopBarHolder topBarHolder;
    public jalriNor.Legion.UI.NGUICompHolder uiHolder;
    public UILabel giftTime;
    public UISprite giftUs;
    public TweenStretchRelative slotTween;
    public TweenStretchRelative sessionTween;
    public UISprite giftBtn;
    public UISprite slotbtn;
    /// <summary>
    /// False until the first delayed check in Reset has shown ads; that first check does nothing
    /// else, so the daily screen can only open on a later Reset.
    /// </summary>
    private bool showAds;
    /// <summary>
    /// Set once the daily screen has been opened from this page, by the delayed check or by the
    /// gift button, so the delayed check never opens it again for this instance.
    /// </summary>
    public bool showDaily;
    
    public MainState()
    {
    }

    public override void Init()
    {
        this.topBarHolder = (TopBarHolder) this.AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f)));
        this.uiHolder = this.AddCompHolder(new jalriNor.Legion.UI.NGUICompHolder("main_pagepanel", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f)));
        // Registers Update to be called by the handler; Destroy removes it by passing a new
        // delegate for the same method and target, which compares equal.
        SingletonScript<Handler>.Instance.AddUpdateAction(new Action(this.Update));
        this.giftTime = this.uiHolder.GetComponent<UILabel>("main_page_gift/main_page_txt");
        this.giftUs = this.uiHolder.GetComponent<UISprite>("main_page_gift/main_page_gift_btn");
        this.giftBtn = this.uiHolder.GetComponent<UISprite>("main_page_gift/main_page_yellow");
        this.slotbtn = this.uiHolder.GetComponent<UISprite>("main_page_slot/main_page_blue");
        // GetComponentOrNew gives each group a stretch tween even if the prefab has none; once
        // enabled, each pulses back and forth between its from and to values of 0.9 and 1.1.
        this.slotTween = this.uiHolder.GetChild("main_page_slot").GetComponentOrNew<TweenStretchRelative>();
        this.sessionTween = this.uiHolder.GetChild("main_page_gift").GetComponentOrNew<TweenStretchRelative>();
        // Kept disabled until Reset or Update decides whether the group should pulse.
        this.slotTween.enabled = false;
        this.slotTween.from = new Vector2(0.9f, 0.9f);
        this.slotTween.to = new Vector2(1.1f, 1.1f);
        this.slotTween.style = UITweener.Style.PingPong;
        this.sessionTween.enabled = false;
        this.sessionTween.from = new Vector2(0.9f, 0.9f);
        this.sessionTween.to = new Vector2(1.1f, 1.1f);
        this.sessionTween.style = UITweener.Style.PingPong;
    }

    public override void Destroy()
    {
        base.Destroy();
        SingletonScript<Handler>.Instance.RemoveUpdateAction(new Action(this.Update));
    }

    public override void Reset(params object[] messages)
    {
        this.topBarHolder.Reset(messages);
        this.uiHolder.Reset(messages);
        // The main page has no back button on its top bar.
        this.topBarHolder.ShowBack(false);
        DoodlePlatform.ShowFeatureview();
        // An available slot pulses and hides the blue button sprite; otherwise the pulse stops and
        // the stretch size is put back to 0.20625 by 0.125, since a stopped tween would leave the
        // group at whatever scale it last reached.
        if (GameData.Instance.IsSlotAvailable())
        {
            this.slotTween.enabled = true;
            this.slotbtn.enabled = false;
        }
        else
        {
            this.slotTween.enabled = false;
            this.slotTween.GetComponent<UIStretch>().relativeSize = new Vector2(0.20625f, 0.125f);
            this.slotbtn.enabled = true;
        }
        // Queued with a 0.1 delay. The first call only shows ads. Later calls open the daily
        // screen once, if days are available and either the TMP_PLAY pref is true or the daily
        // show flag is set; the branch on the daily show flag also stores TMP_PLAY as true.
        SingletonScript<Handler>.Instance.HandleDelay((Action)(() =>
        {
            if (!this.showAds)
            {
                this.showAds = true;
                DoodlePlatform.ShowAds();
            }
            else if ((bool)Singleton<GameContext>.Instance.GetKvPref<bool>("TMP_PLAY", false) && !this.showDaily && SingletonScript<Global>.Instance.daily.GetAvailableDayCount() > 0)
            {
                this.showDaily = true;
                Singleton<DoodleLegion>.Instance.UINext<DailyState>(new object[0]);
                Singleton<GameContext>.Instance.GetKvPref<bool>("TMP_PLAY", true);
            }
            else if (SingletonScript<Global>.Instance.daily.show && !this.showDaily && SingletonScript<Global>.Instance.daily.GetAvailableDayCount() > 0)
            {
                this.showDaily = true;
                Singleton<DoodleLegion>.Instance.UINext<DailyState>(new object[0]);
                Singleton<GameContext>.Instance.SetKvPref<bool>("TMP_PLAY", true);
            }
        }), 0.1f, true);
        // The new badge on more games stays visible until the player has opened more games once,
        // which stores TMP_MOREGAMES.
        if (!Singleton<GameContext>.Instance.GetKvPref<bool>("TMP_MOREGAMES", false))
            this.uiHolder.GetComponent<UISprite>("main_page_moregame/main_page_moregame_new").enabled = true;
        else
            this.uiHolder.GetComponent<UISprite>("main_page_moregame/main_page_moregame_new").enabled = false;
        // The mode buttons only appear when the system info marks the device as high level.
        if (SysInfoManager.IsSysLevelHigh)
        {
            this.uiHolder.GetChild("main_page_modes").SetActiveRecursively(true);
        }
        else
        {
            this.uiHolder.GetChild("main_page_modes").SetActiveRecursively(false);
        }
        // Highlights the chosen mode: for index k the k-th mode shows its play sprite and hides
        // its normal one, and the other three do the opposite. Index 1, say, lights fruit and
        // leaves flip, target and jump normal. Any index outside 0 to 3 leaves the sprites as they
        // were.
        switch(Singleton<GameContext>.Instance.default_game_index)
        {
            case 0:
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_flip/main_page_modes_flip_nomarl").enabled = false;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_flip/main_page_modes_flip_play").enabled = true;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_nomarl").enabled = true;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_play").enabled = false;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_target/main_page_modes_target_nomarl").enabled = true;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_target/main_page_modes_target_play").enabled = false;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_jump/main_page_modes_jump_nomarl").enabled = true;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_jump/main_page_modes_jump_play").enabled = false;
                break;
            case 1:
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_flip/main_page_modes_flip_nomarl").enabled = true;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_flip/main_page_modes_flip_play").enabled = false;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_nomarl").enabled = false;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_play").enabled = true;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_target/main_page_modes_target_nomarl").enabled = true;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_target/main_page_modes_target_play").enabled = false;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_jump/main_page_modes_jump_nomarl").enabled = true;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_jump/main_page_modes_jump_play").enabled = false;
                break;
            case 2:
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_flip/main_page_modes_flip_nomarl").enabled = true;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_flip/main_page_modes_flip_play").enabled = false;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_nomarl").enabled = true;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_play").enabled = false;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_target/main_page_modes_target_nomarl").enabled = false;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_target/main_page_modes_target_play").enabled = true;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_jump/main_page_modes_jump_nomarl").enabled = true;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_jump/main_page_modes_jump_play").enabled = false;
                break;
            case 3:
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_flip/main_page_modes_flip_nomarl").enabled = true;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_flip/main_page_modes_flip_play").enabled = false;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_nomarl").enabled = true;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_fruit/main_page_modes_fruit_play").enabled = false;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_target/main_page_modes_target_nomarl").enabled = true;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_target/main_page_modes_target_play").enabled = false;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_jump/main_page_modes_jump_nomarl").enabled = false;
                uiHolder.GetComponent<UISprite>("main_page_modes/main_page_modes_jump/main_page_modes_jump_play").enabled = true;
                break;
        }
        // Clears pending platform notifications each time Reset runs.
        DoodlePlatform.ClearNotification();
    }

    /// <summary>
    /// Called by the handler each frame. While the session gift is available it shows the gift
    /// sprite, the yellow button and the pulse; otherwise it shows the countdown text from the
    /// session and stops the pulse, resetting the stretch size as Reset does for the slot.
    /// </summary>
    private void Update()
    {
        if (SingletonScript<GameSession>.Instance.IsAvaible())
        {
            this.giftTime.enabled = false;
            this.giftUs.enabled = true;
            this.sessionTween.enabled = true;
            this.giftBtn.enabled = true;
        }
        else
        {
            this.giftTime.enabled = true;
            this.giftUs.enabled = false;
            this.giftTime.text = SingletonScript<GameSession>.Instance.GetTimeLeftStr();
            this.sessionTween.enabled = false;
            this.giftBtn.enabled = false;
            this.sessionTween.GetComponent<UIStretch>().relativeSize = new Vector2(0.20625f, 0.125f);
        }
    }

    /// <summary>
    /// Dispatches on the clicked object's name; the yellow and blue buttons share names across
    /// groups, so their parent's name picks the action. Every click, matched or not, is then logged
    /// with the object's name.
    /// </summary>
    public override void OnClick(GameObject go)
    {
        switch (go.name)
        {
            case "main_page_modes_flip_play":
            case "main_page_modes_flip_nomarl":
                // Each mode button stores its index before switching screens, so Reset and the
                // green play button use the same mode, then tells GameManager to load it.
                Singleton<GameContext>.Instance.default_game_index = 0;
                Singleton<DoodleLegion>.Instance.UINext<PlayingState>(new object[0]);
                SingletonScript<GameManager>.Instance.ChangeGame(Singleton<GameContext>.Instance.default_game_index);
                break;
            case "main_page_modes_fruit_play":
            case "main_page_modes_fruit_nomarl":
                Singleton<GameContext>.Instance.default_game_index = 1;
                Singleton<DoodleLegion>.Instance.UINext<PlayingState>(new object[0]);
                SingletonScript<GameManager>.Instance.ChangeGame(Singleton<GameContext>.Instance.default_game_index);
                break;
            case "main_page_modes_target_play":
            case "main_page_modes_target_nomarl":
                Singleton<GameContext>.Instance.default_game_index = 2;
                Singleton<DoodleLegion>.Instance.UINext<PlayingState>(new object[0]);
                SingletonScript<GameManager>.Instance.ChangeGame(Singleton<GameContext>.Instance.default_game_index);
                break;
            case "main_page_modes_jump_play":
            case "main_page_modes_jump_nomarl":
                Singleton<GameContext>.Instance.default_game_index = 3;
                Singleton<DoodleLegion>.Instance.UINext<PlayingState>(new object[0]);
                SingletonScript<GameManager>.Instance.ChangeGame(Singleton<GameContext>.Instance.default_game_index);
                break;
            case "main_page_green":
                // Plays the mode already stored, without changing it.
                Singleton<DoodleLegion>.Instance.UINext<PlayingState>(new object[0]);
                SingletonScript<GameManager>.Instance.ChangeGame(Singleton<GameContext>.Instance.default_game_index);
                break;
            case "main_page_yellow":
                switch (go.transform.parent.name)
                {
                    case "main_page_knife":
                        Singleton<DoodleLegion>.Instance.UINext<KnifeState>(new object[0]);
                        break;
                    case "main_page_slot":
                        Singleton<DoodleLegion>.Instance.UINext<SlotState>(new object[0]);
                        break;
                }
                break;
            case "main_page_addbutton":
                Singleton<DoodleLegion>.Instance.UINext<ShopState>(new object[0]);
                break;
            case "main_page_blue":
                switch (go.transform.parent.name)
                {
                    case "main_page_gift":
                        // Marks the daily screen as shown so the delayed check in Reset does not
                        // open it again on return.
                        this.showDaily = true;
                        Singleton<DoodleLegion>.Instance.UINext<DailyState>(new object[0]);
                        Singleton<GameContext>.Instance.SetKvPref<bool>("TMP_PLAY", true);
                        break;
                    case "main_page_moregame":
                        DoodlePlatform.MoreGames();
                        // Hides the new badge at once and stores the pref that keeps it hidden on
                        // later Resets.
                        this.uiHolder.GetComponent<UISprite>("main_page_moregame/main_page_moregame_new").enabled = false;
                        Singleton<GameContext>.Instance.SetKvPref<bool>("TMP_MOREGAMES", true);
                        break;
                }
                break;
            case "main_page_setting":
                Singleton<DoodleLegion>.Instance.UINext<OptionState>(new object[0]);
                break;
            // Left and right only change the selected mode and stay on this page; games.Count must
            // be above zero or the modulo divides by zero.
            case "main_page_left":
                // Steps back and wraps around the modes GameManager holds. From 0 with four modes the result is 3.
                Singleton<GameContext>.Instance.default_game_index = (Singleton<GameContext>.Instance.default_game_index - 1 + SingletonScript<GameManager>.Instance.games.Count) % SingletonScript<GameManager>.Instance.games.Count;
                SingletonScript<GameManager>.Instance.ChangeGame(Singleton<GameContext>.Instance.default_game_index);
                break;
            case "main_page_right":
                // Steps forward and wraps around. From the last mode the result is 0.
                Singleton<GameContext>.Instance.default_game_index = (Singleton<GameContext>.Instance.default_game_index + 1) % SingletonScript<GameManager>.Instance.games.Count;
                SingletonScript<GameManager>.Instance.ChangeGame(Singleton<GameContext>.Instance.default_game_index);
                break;
        }
    
        Singleton<FlurryLogger>.Instance.Main_Page_Btn(go.name);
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

    /// <summary>
    /// Back from the main page always leads to the quit screen: the getter ignores the stored value
    /// and asks the manager for QuitState, creating it if needed. The setter still stores the value
    /// in the base.
    /// </summary>
    public override jalriNor.UI.IUIState LastState
    {
        get
        {
            return (jalriNor.UI.IUIState)SingletonScript<NGUIManager>.Instance.GetState<QuitState>();
        }
        set
        {
            base.LastState = value;
        }
    }
}

/*
 * Keeps the UI states in a dictionary keyed by class name, parents each under one UI root that
 * survives scene loads, and creates a missing state by reflection when it is asked for. Start
 * registers three scene-loading callbacks: the start shows the loading panel in the Loading scene,
 * progress moves its knife, and the finish opens the state for the new scene. Update turns the
 * Escape key into going back unless locked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Unity;
using jalriNor.Legion.UI;
using jalriNor.UI;
public class NGUIManager : AbsUIManager<NGUIManager>
{
    public string defaultLoading = "Main";
    public LoadingState loadingState;
    public jalriNor.Legion.UI.NGUIRootHolder nguiRootHolder;
    public Camera uiCamera;
    public bool lockBack;
    private bool init;


    private IEnumerator LoadingDefaultC()
    {
        // In the Loading scene with no load under way it shows the loading panel and starts
        // loading defaultLoading; otherwise it just runs the finish step for the current scene.
        if (!Singleton<DoodleLegion>.Instance.SceneIsLoading() && Application.loadedLevelName.Equals("Loading"))
        {
            this.OnLoadingStart();
            Singleton<DoodleLegion>.Instance.SceneLoadAsync(this.defaultLoading, string.Empty, null);
        }
        else
            this.OnLoadingFinish();
        yield return (object)null;
    }

    public void Start()
    {
        Singleton<DoodleLegion>.Instance.SceneRegister(new Action(this.OnLoadingStart), new Action<float>(this.OnLoadingProgress), new Action(this.OnLoadingFinish));
    }

    public virtual void OnLoadingStart()
    {
        // Puts time scale back to 1 at every load start, whatever the last scene set it to.
        Singleton<DoodleLegion>.Instance.SetTimeScale(1f);
        switch (Application.loadedLevelName)
        {
            case "Loading":
                // Clears every state but LoadingState before showing it, then puts the knife back
                // at its start.
                this.ClearState();
                Singleton<DoodleLegion>.Instance.UINext<LoadingState>(new object[0]);
                this.loadingState = this.GetState<LoadingState>();
                this.loadingState.ClearProgress();
                break;
            default:
                break;
        }
        SingletonScript<SoundManager>.Instance.StopAllEffect();
    }

    public virtual void OnLoadingProgress(float progress)
    {
        // Progress arriving before a LoadingState is cached is ignored.
        if (!(this.loadingState != null))
            return;
        this.loadingState.UpdateProgress(progress);
    }

    public virtual void OnLoadingFinish()
    {
        // Scenes not listed open no state.
        switch (Application.loadedLevelName)
        {
            case "Loading":
                break;
            case "Main":
                Singleton<DoodleLegion>.Instance.UINext<MainState>(new object[0]);
                break;
            case "Playing":
                Singleton<DoodleLegion>.Instance.UINext<PlayingState>(new object[0]);
                break;
        }
    }

    public virtual void ClearState()
    {
        // Keys are copied to an array first because RemoveState deletes from the dictionary, which
        // would break a live enumeration of it.
        foreach (string key in System.Linq.Enumerable.ToArray<string>((IEnumerable<string>)((jalriNor.UI.AbsUIManager<NGUIManager>)this).uiStates.Keys))
        {
            jalriNor.Legion.UI.AbsNGUIState nguiState = (jalriNor.Legion.UI.AbsNGUIState)this.GetState(key);
            if (!(nguiState is LoadingState))
                this.RemoveState(nguiState);
        }
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void Init()
    {
        // Guarded so a second call does not make a second root or empty the state dictionary.
        if (this.init)
            return;
        this.init = true;
        this.nguiRootHolder = new jalriNor.Legion.UI.NGUIRootHolder("UI Root");
        // The UI root and the states under it live as long as this manager, across scene loads.
        DontDestroyOnLoad(this.nguiRootHolder.go);
        this.uiCamera = this.nguiRootHolder.go.GetComponentInChildren<Camera>();
        this.uiStates = new Dictionary<string, jalriNor.UI.IUIState>();
    }

    public override bool IsLocked
    {
        get
        {
            return base.IsLocked;
        }
        set
        {
            base.IsLocked = value;
            // Locking also turns off click handling and the Escape key.
            NGUIClick.sIsEnable = !value;
            this.lockBack = value;
        }
    }

    public override void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && !this.lockBack)
        {
            // Escape closes a full-screen ad if one shows; only otherwise does it go back.
            if (DoodlePlatform.IsFullScreenShowing() || DoodlePlatform.IsFullScreenSmallIsShowing())
            {
                DoodlePlatform.HideAds();
                DoodlePlatform.HideExitAds();
            }
            else
                this.Last((string)null);
        }
    }

    public void Next<T>(params object[] messages)
    {
        this.Next(typeof(T).Name, messages);
    }

    public override IUIState GetState(string key)
    {
        jalriNor.UI.IUIState uiState = base.GetState(key);
        if (uiState == null)
        {
            // The key is a class name; Type.GetType finds a type by that name alone, so a state
            // class in a namespace or another assembly gives null and CreateInstance throws.
            uiState = Activator.CreateInstance(Type.GetType(key)) as jalriNor.Legion.UI.AbsNGUIState;
            this.AddState((jalriNor.Legion.UI.AbsNGUIState)uiState);
        }
        return uiState;
    }

    public T GetState<T>() where T : jalriNor.UI.IUIState
    {
        return (T)this.GetState(typeof(T).Name);
    }

    public override void Next(string key, params object[] messages)
    {
        jalriNor.UI.IUIState uiState = this.GetState(key);
        if (uiState == null)
            this.AddState(Activator.CreateInstance(Type.GetType(key)) as jalriNor.Legion.UI.AbsNGUIState);
        base.Next(key, messages);
    }

    public override void Last(string key = null, params object[] messages)
    {
        string str = key;
        // With no key given, goes to the current state's LastState; with neither, nothing happens.
        if (string.IsNullOrEmpty(str) && ((jalriNor.UI.AbsUIManager<NGUIManager>)this).CurrentState != null && ((jalriNor.UI.AbsUIManager<NGUIManager>)this).CurrentState.LastState != null)
            str = ((jalriNor.UI.AbsUIManager<NGUIManager>)this).CurrentState.LastState.Key();
        if (string.IsNullOrEmpty(str))
            return;
        jalriNor.UI.IUIState uiState = this.GetState(str);
        if (uiState == null)
            this.AddState(Activator.CreateInstance(Type.GetType(str)) as jalriNor.Legion.UI.AbsNGUIState);
        base.Last(str, messages);
    }

    public void AddState(jalriNor.Legion.UI.AbsNGUIState nguiState)
    {
        ((jalriNor.UI.AbsUIManager<NGUIManager>)this).uiStates[((object)nguiState).GetType().Name] = (IUIState)nguiState;
        nguiState.go.transform.parent = this.nguiRootHolder.GetRootTransform();
        nguiState.go.transform.localScale = Vector3.one;
        nguiState.go.transform.localPosition = Vector3.zero;
        nguiState.Active(false);
    }

    public void RemoveState(jalriNor.Legion.UI.AbsNGUIState nguiState)
    {
        nguiState.Destroy();
        ((jalriNor.UI.AbsUIManager<NGUIManager>)this).uiStates.Remove(((object)nguiState).GetType().Name);
    }
}

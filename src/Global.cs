/*
 * Bootstrap singleton. On the singleton instance, Awake starts PrepareC on the handler. PrepareC
 * registers providers with the DoodleLegion router, shows the loading UI and loads game data on a
 * worker thread, then sets up the context, the session and the data provider in that order. It
 * then animates the loading progress, preloads effects on high-spec devices, and either loads the
 * default scene or finishes loading.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.Routers;
using jalriNor.Legion.Routers.Common;
using jalriNor.Unity;
using jalriNor.Async;
using System.Collections.Generic;
using jalriNor.Unity.Scenes;

public class Global : SingletonScript<Global>
{
    #region Fields
    public DoodleLegion doodleLegion;
    public Handler handler;

    //预制后加
    public NGUIManager nguiManager;
    #endregion

    #region SceneParams
    /** 缺省加载Loading是，被显示的Title */
    public string defaultLoading = "Main";

    public T GetSceneParam<T>(string sceneName) where T : ISceneParam
    {
        T param;
        param = this.doodleLegion.SceneGetSceneParam<T>(sceneName);
        // If no parameter is stored for the scene, a debug parameter from GameSceneParam is used
        // instead.
        if (param == null)
        {
            param = GameSceneParam.GetSceneParamDebug<T>(sceneName);
        }
        return param;
    }
    #endregion

    #region Game Global
    public TimeProvider timeProvider;
    public ObjectPoolProvider objectPoolProvider;

    private IEnumerator PrepareC()
    {
        float startTime = Time.realtimeSinceStartup;

        GameData.WorkaroundNewGenerator();
        doodleLegion = Singleton<DoodleLegion>.Instance;
        doodleLegion.Get<IRouter>().RegisterProvider("PROVIDER_OBJECTPOOL", objectPoolProvider);
        doodleLegion.EventRegister<TimeProvider.BgTimer>(OnBgTimer);

        nguiManager.Init();
        doodleLegion.Get<IRouter>().RegisterProvider("PROVIDER_UI", new UIProvider(nguiManager));
        // The UI provider is registered only after nguiManager.Init, and the loading state is
        // shown before the slow data load begins.
        doodleLegion.UINext<LoadingState>();

        doodleLegion.Get<IRouter>().RegisterProvider("PROVIDER_TIME", timeProvider);

        // GameData.Prepare runs off the main thread, and the coroutine resumes here only after it
        // finishes; the data provider below wraps that prepared data.
        yield return new WaitForThreadCoroutine(() =>
        {
            GameData.Instance.Prepare();
        });
        Singleton<GameContext>.Instance.Prepare();

        SingletonScript<GameSession>.Instance.Init();

        doodleLegion.Get<IRouter>().RegisterProvider("PROVIDER_DATA", new SqliteProvider(GameData.Instance));
        doodleLegion.SetTimeScale(1.0f);
        // A fixed step of 0.02 s gives 50 physics updates per second.
        doodleLegion.SetFixedDeltaTime(0.02f);

        //在加载界面停留一段时间
        float time = Time.realtimeSinceStartup - startTime;
        float maxWaitingTime = 7;
        float extraWaitingTime = Mathf.Max(maxWaitingTime - time, 0);

        float currentTime = 0;
        // The bar fills over frames for as long as preparation took: after 2 s of preparation it
        // fills over about 2 s, and if preparation took no time the loop is skipped.
        while(currentTime < time)
        {
            currentTime += Time.deltaTime;
            SingletonScript<NGUIManager>.Instance.OnLoadingProgress(currentTime/time);
            yield return null;
        }

        DoodlePlatform.GetTime();

        //早EffectManager预加载，避免Unity卡死

        if (SysInfoManager.IsSysLevelHigh)
        {
            GameObject go = ResourcesProvider.Instantiate<GameObject>("_EffectManager");
            // Strips the "(Clone)" suffix that Unity appends to instantiated objects.
            go.name = go.name.Replace("(Clone)", string.Empty);
        }

        StartCoroutine(LoadingDefaultC());

        DoodlePlatform.HideFeatureview();
    }

    private IEnumerator LoadingDefaultC()
    {
        // The default scene is loaded only when the current scene is Loading and no load is in
        // progress; otherwise the NGUI manager is told that loading is done.
        if(!Singleton<DoodleLegion>.Instance.SceneIsLoading() && Application.loadedLevelName.Equals("Loading"))
        {
            Singleton<DoodleLegion>.Instance.SceneLoadAsync(defaultLoading);    
        }
        else
        {
            nguiManager.OnLoadingFinish();
        }

        yield return null;
    }



    private void OnBgTimer(TimeProvider.BgTimer bgTimer)
    {
        switch (bgTimer.key)
        {
        }
    }

    public override void Awake()
    {
        base.Awake();

        // Only the instance held as sInstance runs preparation.
        if(sInstance == this)
            handler.StartCoroutineCustom(PrepareC());
    }
    #endregion

    /// <summary>
    /// Shared through the singleton; KnifeUnityHandler feeds server time into it.
    /// </summary>
    public Daily daily = new Daily();

    void OnDestroy()
    {
    }
}

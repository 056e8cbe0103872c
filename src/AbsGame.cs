using UnityEngine;
using jalriNor.Unity.Scenes.UI;
using jalriNor.Unity;
using jalriNor.Unity.Scenes;
using jalriNor.Cs.Singleton;
using jalriNor.Cs;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Unity.Controls;
using jalriNor.Legion;
using jalriNor.Excel;
using jalriNor.Unity.Controls.ABs;
using jalriNor.Unity.Controls.Contents;
using jalriNor.Unity.Controls.Contents.Celements;
using jalriNor.Unity.Controls.Navigations;
using jalriNor.Unity.Controls.Labels;
using jalriNor.Unity.Controls.Controls;
using jalriNor.Unity.Controls.Inputs;
using jalriNor.Unity.Controls.Displays;
using jalriNor.Unity.Controls.Jpegs;
using jalriNor.Unity.Controls.Previews;
using jalriNor.Unity.Controls.Promotions;
using jalriNor.Unity.Controls.Lists;
using jalriNor.Datas.Cores.Utils;
using jalriNor.Unity.Scenes.UI.Windows;
using jalriNor.Datas.Texts.Json;
using jalriNor.Unity.Scenes.UI.Windows.Dialogs.Excels;
using jalriNor.Unity.Maths;
using jalriNor.Sdk;
using jalriNor.Sdk.Flurry;
using console2ugui;

/// <summary>
/// Base hooks for a game mode; subclasses override what they need.
/// </summary>
public abstract class AbsGame
{
    public AbsInput input;
    protected AbsGame()
    {
    }

    public virtual void OnInit()
    {
    }

    public virtual void OnDestroy()
    {

    }

    /// <summary>
    /// Resets the run state and logs the mode by concrete class name, so renaming a subclass
    /// changes the analytics.
    /// </summary>
    public virtual void OnStart()
    {
        Singleton<GameContext>.Instance.OgReset();
        Singleton<FlurryLogger>.Instance.Mode(this.GetType().Name);
    }

    public virtual void OnUpdate()
    {
    }

    public virtual void OnFail()
    {

    }

    public virtual void OnSaveMe()
    {

    }
    /// <summary>
    /// Adds to the running score in GameContext; negative values lower it.
    /// </summary>
    public virtual void OnScore(int score)
    {
        Singleton<GameContext>.Instance.og_score += score;
    }

    public virtual void OnScoreItem(AbsScoreItem scoreItem)
    {
    }
}

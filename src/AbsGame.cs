/*
 * Base for game modes: subclasses override the empty virtual hooks, while OnStart resets the
 * shared GameContext and logs the concrete subclass's type name, and OnScore adds to the context's
 * og_score.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Unity.Scenes;
using jalriNor.Cs;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Legion;
using jalriNor.Excel;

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
    public virtual void OnScore(int score)
    {
        // An override that does not call base skips this accumulation, so og_score stops growing
        // for that mode.
        Singleton<GameContext>.Instance.og_score += score;
    }

    public virtual void OnScoreItem(AbsScoreItem scoreItem)
    {
    }
}

/*
 * Pools particle effects by name. On Awake it gathers the child GameObjectRecycle pools,
 * deactivates every child and then warms one pool per frame. Play looks up the pool whose origin
 * object's name matches, takes an item, positions and optionally reparents it, runs its emitters
 * and particle systems for a set time, then stops them, moves it back under its pool and releases
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using jalriNor.Unity;

public class EffectManager : SingletonScript<EffectManager>
{
    public Transform _transform;
    public int currentEffectCount = 0;
    public int maxEffectCount = 30;
    public List<GameObjectRecycle> goRecycles;
    public override void Awake()
    {
        base.Awake();
        _transform = transform;


        // Collected before the children are deactivated, because GetComponentsInChildren with no
        // arguments skips inactive objects; reversing the order would find no pools.
        goRecycles = GetComponentsInChildren<GameObjectRecycle>().ToList();


        // Only direct children are looped over, but SetActiveRecursively also hides their
        // descendants, so every effect starts hidden.
        for (int i = 0; i < _transform.GetChildCount(); i++)
        {
            _transform.GetChild(i).gameObject.SetActiveRecursively(false);
        }

        StartCoroutine(WarmUpC());
    }

    public IEnumerator WarmUpC()
    {

        // Warming one pool per frame spreads the cost over several frames instead of doing it all
        // inside Awake.
        for (int i = 0; i < goRecycles.Count; i++)
        {
            GameObjectRecycle goRecycle = goRecycles[i];
            goRecycle.WarmUp();
            yield return null;
        }

        yield return null;
    }

    public void WarmUp(string effectType)
    {
        GameObjectRecycle goRecycle = GetEffectRecycle(effectType);
        if (goRecycle != null)
        {
            goRecycle.WarmUp();
        }
    }

    /// <summary>
    /// Linear search comparing each origin object's name exactly; returns the first match, or null,
    /// which WarmUp, GetEffect and PlayC treat as a no-op.
    /// </summary>
    public GameObjectRecycle GetEffectRecycle(string effectType)
    {
        String effectName = effectType.ToString();
        for (int i = 0; i < goRecycles.Count; i++)
        {
            GameObjectRecycle goRecycle = goRecycles[i];
            if (goRecycle.originObj.name.Equals(effectName))
            {
                return goRecycle;
            }
        }
        return null;
    }

    public GameObjectRecycle.GoRecycleItem GetEffect(string effectType)
    {
        GameObjectRecycle goRecycle = GetEffectRecycle(effectType);
        if (goRecycle != null)
        {
            return goRecycle.Retain();
        }
        return null;
    }

    public void Play(string effectType, Vector3 position, Vector3 euler = default(Vector3), Transform parent = null, float time = 1f)
    {
        // On low system levels the effect is skipped entirely and nothing is taken from the pool.
        if (SysInfoManager.IsSysLevelHighOrMid)
        {
            StartCoroutine(PlayC(effectType, position, euler, parent, time));
        }
    }

    public IEnumerator PlayC(string effectType, Vector3 position, Vector3 euler, Transform parent = null, float time = 1f)
    {
        GameObjectRecycle goRecycle = GetEffectRecycle(effectType);
        if (goRecycle != null)
        {
            GameObjectRecycle.GoRecycleItem goRecycleItem = goRecycle.Retain();
            // A null item from Retain ends the coroutine without playing anything.
            if (goRecycleItem != null)
            {

                goRecycleItem.go.transform.position = position;
                goRecycleItem.go.transform.eulerAngles = euler;
                if (parent != null)
                {
                    goRecycleItem.go.transform.parent = parent;
                }
                goRecycleItem.go.SetActiveRecursively(true);
                // Components are captured once, so the same emitters and systems are switched off
                // after the wait.
                ParticleEmitter[] particleEmiters = goRecycleItem.go.GetComponentsInChildren<ParticleEmitter>();
                ParticleSystem[] particleSystems = goRecycleItem.go.GetComponentsInChildren<ParticleSystem>();


                for (int i = 0; i < particleEmiters.Length; i++)
                {
                    var pe = particleEmiters[i];
                    pe.enabled = true;
                    pe.emit = true;
                }

                for (int i = 0; i < particleSystems.Length; i++)
                {
                    var ps = particleSystems[i];
                    ps.enableEmission = true;
                    ps.Play();
                }

                // time is the play length in seconds; the default 1 keeps the effect running for
                // one second before cleanup.
                yield return new WaitForSeconds(time);


                for (int i = 0; i < particleEmiters.Length; i++)
                {
                    var pe = particleEmiters[i];
                    pe.enabled = false;
                }

                for (int i = 0; i < particleSystems.Length; i++)
                {
                    var ps = particleSystems[i];
                    ps.enableEmission = false;
                    ps.Clear();
                }

                // The item goes back under its pool only if it was moved, so released items stay
                // grouped under the pool's transform.
                if (parent != null)
                {
                    goRecycleItem.go.transform.parent = goRecycle.transform;
                }

                goRecycleItem.Release();
            }
            else
            {
                yield return null;
            }
        }
    }
}

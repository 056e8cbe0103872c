/*
 * A fruit target sliced by a knife entering its trigger. OnTriggerEnter hides the whole model,
 * releases the part pieces with random velocities on high-spec systems, then plays effects and
 * scores. Reset restores the whole model and hides and re-centres the parts so the fruit can be
 * used again.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Devs;
using jalriNor.Unity;

public class FruitsScoreItem : AbsScoreItem
{
    //---------------------data define---------------------
    public Transform topTrans;
    public GameObject wholeGo;
    public List<GameObject> partGos = new List<GameObject>();
    public override void Reset()
    {
        base.Reset();
        wholeGo.active = true;
        wholeGo.transform.localPosition = Vector3.zero;
        wholeGo.transform.localEulerAngles = Vector3.zero;
        for (int i = 0; i < partGos.Count; i++)
        {
            GameObject go = partGos[i];
            go.SetActiveRecursively(false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
        }
    }
    //---------------------data define---------------------
    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        AbsKnife knife = other.gameObject.GetComponent<AbsKnife>();
        // Acts only while scored is false and only for colliders that carry an AbsKnife. The
        // knife's collider becomes a trigger.
        if (!scored && knife != null)
        {
            knife.SetColliderIsTrigger(true);
            wholeGo.active = false;
            // On lower-spec systems the parts stay hidden, so the fruit simply vanishes. Each
            // piece gets a small random push, at most 0.3 on any axis, and a random spin of up to
            // 10 rad/s per axis.
            if (SysInfoManager.IsSysLevelHigh)
            {
                for (int i = 0; i < partGos.Count; i++)
                {
                    GameObject go = partGos[i];
                    go.SetActiveRecursively(true);
                    foreach (Rigidbody rb in go.GetComponentsInChildren<Rigidbody>())
                    {
                        rb.velocity = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(0.0f, 0.2f), Random.Range(-0.3f, 0.3f));
                        rb.angularVelocity = new Vector3(Random.Range(-10.0f, 10.0f), Random.Range(-10.0f, 10.0f), Random.Range(-10.0f, 10.0f));
                    }
                }
            }
            SingletonScript<EffectManager>.Instance.Play("FX_waterspark_red", _transform.position, _transform.eulerAngles);
            Score();
            SingletonScript<SoundManager>.Instance.PlayEffect("fruit");
        }
    }
}

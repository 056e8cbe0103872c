/*
 * A board target that a thrown knife must stick into at an acceptable angle, and that can also
 * move. On collision, GetNormal finds which face of the box collider was hit, GetLeft turns that
 * normal into a face tangent, and the knife's up axis is checked against both. The result is
 * either a score or a delayed game failure. MoveTo picks either a one-shot lerp run by the MoveToC
 * coroutine or an endless back-and-forth along x that Update drives through the move, from, to,
 * speed and isForward fields. The knife field holds the knife from SetPosition or the latest
 * collision, and Reset clears it.
 */
using System.Collections;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Devs;
using jalriNor.Unity;

public class BoardScoreItem : AbsScoreItem
{
    //-------------------data define-----------------------
    public Transform knifePositionTrans;
    //-------------------data define-----------------------
    //-------------------logic define-----------------------
    //御剑关的木板，是否悬浮
    public bool move;
    /// <summary>
    /// Update reads only the x components: from.x is where backward motion turns forward, and to.x
    /// is where forward motion turns back.
    /// </summary>
    public Vector3 from;
    public Vector3 to;
    public float speed;
    //-------------------logic define-----------------------
    //-------------------mono define-----------------------
    public AbsKnife knife;
    public BoxCollider bc;
    bool isForward = true;
    //-------------------mono define-----------------------

    public override void Awake()
    {
        base.Awake();
    }
    /// <summary>
    /// 计算碰撞点所在面的法向量
    /// </summary>
    public Vector3 GetNormal(Vector3 point)
    {
        // Starts as the bottom normal, which is kept when the offset is (0,0): 0/0 is NaN, so
        // every comparison below is false.
        Vector3 normal = new Vector3(0, -1, 0);
        Vector3 contactPosition = point - bc.gameObject.transform.position;
        // A contact offset steeper than the box's aspect ratio size.y/size.x hits the top or
        // bottom, and a shallower one hits a side. Example: size (4,1) gives 0.25; offset (1,0.5)
        // has slope 0.5 with y ≥ 0, so the normal is (0,1,0); offset (1.9,0.2) has slope about 0.1
        // with x ≥ 0, so it is (1,0,0). With x = 0 the slope is infinite, so top or bottom wins.
        if (contactPosition.y >= 0
            && (Mathf.Abs(contactPosition.y / contactPosition.x) >= bc.size.y / bc.size.x))
        {
            normal = new Vector3(0, 1, 0);
        }
        else if (contactPosition.y < 0
            && (Mathf.Abs(contactPosition.y / contactPosition.x) >= bc.size.y / bc.size.x))
        {
            normal = new Vector3(0, -1, 0);
        }
        else if (contactPosition.x >= 0
            && (Mathf.Abs(contactPosition.y / contactPosition.x) <= bc.size.y / bc.size.x))
        {
            normal = new Vector3(1, 0, 0);
        }
        else if (contactPosition.x < 0
            && (Mathf.Abs(contactPosition.y / contactPosition.x) <= bc.size.y / bc.size.x))
        {
            normal = new Vector3(-1, 0, 0);
        }
        return normal;
    }
    /// <summary>
    /// 获取碰撞点所在面的逆时针旋转90度方向的向量
    /// </summary>
    public Vector3 GetLeft(Vector3 normal)
    {
        // Rotates an axis-aligned normal 90 degrees counterclockwise in XY: up gives (-1,0,0),
        // down gives (1,0,0), right gives (0,1,0) and left gives (0,-1,0). Any normal off these
        // axes keeps (-1,0,0).
        Vector3 left = new Vector3(-1, 0, 0);
        if (normal.x < 0.5f && normal.y > 0.5f)
        {
            left = new Vector3(-1, 0, 0);
        }
        else if (normal.x < 0.5f && normal.y < -0.5f)
        {
            left = new Vector3(1, 0, 0);
        }
        else if (normal.x > 0.5f && normal.y < 0.5f)
        {
            left = new Vector3(0, 1, 0);
        }
        else if (normal.x < -0.5f && normal.y < 0.5f)
        {
            left = new Vector3(0, -1, 0);
        }
        return left;
    }

    public void MoveTo(Vector3 from, Vector3 to, float time, bool once = true)
    {
        if (once)
        {
            move = false;
            StartCoroutine(MoveToC(from, to, time, once));
        }
        else
        {
            transform.position = from;
            move = true;
            this.from = from;
            this.to = to;
            // With time capped at 0.05 s, speed nearly always hits the 0.1 cap: moving from
            // (0,0,0) to (2,0,0) over 1 s gives 2/0.05 = 40, so speed becomes 0.1.
            time = Mathf.Min(0.05f, time);
            speed = Mathf.Min(0.1f, Vector3.Distance(from, to) / time);
            if (float.IsNaN(speed))
            {
                speed = 0.1f;
            }
        }
    }

    void Update()
    {
        if (move)
        {
            float tmpS = 0;
            if (isForward)
            {
                tmpS = speed * Time.deltaTime;
            }
            else
            {
                tmpS = -speed * Time.deltaTime;
            }
            if (float.IsNaN(tmpS))
            {
                tmpS = 0;
            }
            Vector3 tmp = transform.position;
            transform.position = new Vector3(tmp.x + tmpS, tmp.y, 0);
            if ((transform.position.x <= from.x) && !isForward)
            {
                isForward = true;
            }
            else if ((transform.position.x >= to.x) && isForward)
            {
                isForward = false;
            }
        }
    }

    public IEnumerator MoveToC(Vector3 from, Vector3 to, float time, bool once = true)
    {
        float currentTime = 0;
        
        while (currentTime < time)
        {
            _transform.position = Vector3.Lerp(from, to, currentTime / time);
            currentTime += Time.deltaTime;
            yield return null;
        }
        // The loop ends just short of the target, so a one-shot move snaps to it. Otherwise a
        // reversed coroutine starts, and the motion repeats forever.
        if (once)
        {
            _transform.position = to;
        }
        else
        {
            StartCoroutine(MoveToC(to, from, time, once));
        }
    }

    public override void Reset()
    {
        base.Reset();
        knife = null;
        move = false;
    }

    public void SetPosition(AbsKnife knife)
    {
        // Puts the knife in place as already stuck: it is parented so it follows the board,
        // snapped to knifePositionTrans, taken out of physics and made a trigger.
        knife.transform.parent = _transform;
        knife._transform.position = knifePositionTrans.position;
        knife._transform.rotation = knifePositionTrans.rotation;
        knife._rigidbody.isKinematic = true;
        knife._rigidbody.useGravity = false;
        knife.SetColliderIsTrigger(true);
        this.knife = knife; 
    }

    public override void OnCollisionEnter(Collision collision)
    {
        ContactPoint contact = collision.contacts[0];
        AbsItem col=collision.gameObject.GetComponent<AbsItem>();
        AbsKnife knife = null; ;
        if(col != null&& col is WrapperItem)
        {
            knife = ((WrapperItem)col).targetItem.GetComponent<AbsKnife>();
        }
        else
        {
           knife = col.GetComponent<AbsKnife>();
        }
        if (!scored)
        {
            Vector3 normal = GetNormal(contact.point);
            Vector3 left = GetLeft(normal);
            Vector3 right = -left;
            float angle = Vector3.Angle(normal, knife._transform.up);
            float angle_left = Vector3.Angle(left, knife._transform.up);
            float angle_right = Vector3.Angle(right, knife._transform.up);
            float limit = Mathf.Min(knife.knifeInfo.corner_left, knife.knifeInfo.corner_right);
            // A hit scores when the knife is not already kinematic, its up axis is under 100
            // degrees from the face normal, and it is between limit and 90 degrees from one
            // tangent. Example: normal (0,1,0) with up tilted 60 degrees toward +x gives angle 60,
            // angle_right 30 and angle_left 150, so the hit scores only if limit ≤ 30.
            if (!knife._rigidbody.isKinematic
                && ((angle_left >= limit && angle_left <= 90) || (angle_right >= limit && angle_right <= 90))
                && angle < 100)
            {
                knife._transform.parent = _transform;
                collision.gameObject.rigidbody.isKinematic = true;
                Score();
                SingletonScript<SoundManager>.Instance.PlayEffect("cut_right");
                SingletonScript<EffectManager>.Instance.Play("FX_spark_01", contact.point, Vector3.zero);
                SingletonScript<CameraManager>.Instance.Shake(0.1f, 0.2f);
            }
            else
            {
                // A miss marks the board as scored, so later hits skip this test, and it reports
                // failure to GameManager 0.5 s later.
                scored = true;
                SingletonScript<EffectManager>.Instance.Play("FX_smoke_02", contact.point, Vector3.zero);
                SingletonScript<SoundManager>.Instance.PlayEffect("cut_wrong");
                SingletonScript<CameraManager>.Instance.Shake(0.2f, 0.4f);
                SingletonScript<Handler>.Instance.HandleDelay(delegate()
                {
                    SingletonScript<GameManager>.Instance.OnFail();
                }, 0.5f);
            }
        }
        else if (this.knife == null && knife != null)
        {
            scored = true;
            SingletonScript<EffectManager>.Instance.Play("FX_smoke_02", contact.point, Vector3.zero);
            SingletonScript<SoundManager>.Instance.PlayEffect("cut_wrong");
            SingletonScript<CameraManager>.Instance.Shake(0.2f, 0.4f);
            SingletonScript<Handler>.Instance.HandleDelay(delegate()
            {
                SingletonScript<GameManager>.Instance.OnFail();
            }, 0.5f);
        }
        // Recorded even when null, replacing any knife set by SetPosition; the scored branch above
        // reads it on the next collision.
        this.knife = knife;
    }
}

/*
 * Movable platform. On high-spec devices it either glides once between two points or oscillates
 * vertically between their heights; on other devices it jumps straight to the end point. Its
 * collision handling comes from BaseItem.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Unity;

public class MoveItem : BaseItem
{
	public Transform topTrans;
	
	private bool move;

    private bool isForward = true;
	
	public Vector3 from;
	public Vector3 to;
	public float speed;
	
	public MoveItem()
	{
		
	}

	public void MoveTo(Vector3 from, Vector3 to, float time, bool once = true)
	{
        if (SysInfoManager.IsSysLevelHigh)
        {
            if (once)
            {
                move = false;
                StartCoroutine(MoveToC(from, to, time, once));
            }
            else
            {
                move = true;
                this.from = from;
                this.to = to;
                time = Mathf.Min(0.05f, time);
                // Time is capped at 0.05 and speed at 0.1 units per second: going from y 0 to y 2
                // over 1 s gives 2 / 0.05 = 40, which is clamped to 0.1.
                speed = Mathf.Min(0.1f, Vector3.Distance(from, to) / time);
            }
        }
        else
        {
            transform.position = to;
        }
		
	}

    void Update()
    {
        if (move)
        {
            float vel = 0;
            if (isForward)
            {
                vel = speed * Time.deltaTime;
            }
            else
            {
                vel = - speed * Time.deltaTime;
            }

            // If from equals to and time is 0, the division is 0/0, so speed is NaN; this check
            // keeps the position valid.
            if (float.IsNaN(vel))
            {
                vel = 0;   
            }
            
            Vector3 pos = transform.position;
            // Only y changes; x is kept and z is forced to 0. The direction flips when y reaches
            // to.y going up or from.y going down.
            transform.position = new Vector3(pos.x, pos.y + vel, 0);
            if (transform.position.y <= from.y && !isForward)
            {
                isForward = true;
            }
            else if (transform.position.y >= to.y && isForward)
            {
                isForward = false;
            }
        }
    }
	
	public IEnumerator MoveToC(Vector3 from, Vector3 to, float time, bool once = true)
	{
		float currentTime = 0;
		while(currentTime < time)
		{
			_transform.position = Vector3.Lerp(from, to, currentTime / time);
			currentTime += Time.deltaTime;
			yield return null;
		}
		
		// The loop stops one step short of the end, so a single move snaps to the end point;
		// otherwise the move restarts in reverse.
		if(once) _transform.position = to;
		else StartCoroutine(MoveToC(to, from, time, once));
	}
}

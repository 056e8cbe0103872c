// Stand-in for the weapon-trail renderer plug-in (the plug-in is not available here): it keeps the trail's state and draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class WeaponTrail : MonoBehaviour
{
	// How long (seconds) a point stays in the trail; it eases toward timeTransitionTo.
	public float time;
	float timeTransitionTo;
	float timeTransitionSpeed;
	float clock;
	readonly List<Vector3> points = new List<Vector3>();
	readonly List<float> pointTimes = new List<float>();

	public void SetTime(float trailTime, float timeToTweenTo, float tweenSpeed)
	{
		time = trailTime;
		timeTransitionTo = timeToTweenTo;
		timeTransitionSpeed = tweenSpeed;
		if (time <= 0f) ClearTrail();
	}

	public void ClearTrail()
	{
		points.Clear();
		pointTimes.Clear();
	}

	void Update()
	{
		if (time != timeTransitionTo)
		{
			time += (timeTransitionTo - time) * System.Math.Min(1f, Time.deltaTime * timeTransitionSpeed);
			if (System.Math.Abs(time - timeTransitionTo) < 0.01f) time = timeTransitionTo;
			if (time <= 0f) ClearTrail();
		}
		// Records where the blade passes and forgets points older than the trail's time.
		clock += Time.deltaTime;
		float now = clock;
		points.Add(transform.position);
		pointTimes.Add(now);
		while (pointTimes.Count > 0 && now - pointTimes[0] > time)
		{
			points.RemoveAt(0);
			pointTimes.RemoveAt(0);
		}
	}
}

// Stand-in for the weapon-trail renderer plug-in (the plug-in is not available here): it keeps the trail's time and draws nothing.
using UnityEngine;

public class WeaponTrail : MonoBehaviour
{
	// How long (seconds) a point stays in the trail; it eases toward timeTransitionTo.
	public float time;
	float timeTransitionTo;
	float timeTransitionSpeed;

	public void SetTime(float trailTime, float timeToTweenTo, float tweenSpeed)
	{
		time = trailTime;
		timeTransitionTo = timeToTweenTo;
		timeTransitionSpeed = tweenSpeed;
	}

	// No points are recorded here, so there is nothing to clear.
	public void ClearTrail()
	{
	}

	void Update()
	{
		if (time != timeTransitionTo)
		{
			time += (timeTransitionTo - time) * System.Math.Min(1f, Time.deltaTime * timeTransitionSpeed);
			if (System.Math.Abs(time - timeTransitionTo) < 0.01f) time = timeTransitionTo;
		}
	}
}

using UnityEngine;

/// <summary>
/// Tweens the UIStretch's relativeSize (fractions of the screen) from "from" to "to".
/// </summary>
public class TweenStretchRelative : UITweener
{
	public Vector2 from;

	public Vector2 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIStretch stretch = base.GetComponent<UIStretch>();
		if (stretch != null)
		{
			stretch.relativeSize = this.from * (1f - factor) + this.to * factor;
		}
	}
}

using UnityEngine;

/// <summary>
/// Tweens the UIAnchor's relativeOffset (fractions of the screen) from "from" to "to".
/// </summary>
public class TweenAnchor : UITweener
{
	public Vector2 from;

	public Vector2 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIAnchor anchor = base.GetComponent<UIAnchor>();
		if (anchor != null)
		{
			anchor.relativeOffset = this.from * (1f - factor) + this.to * factor;
		}
	}
}

/*
 * Sets its x scale from the screen aspect: scale (1, 2, 3) on a 1080×1920 screen gives x =
 * min(2·0.5625, 3·0.5625) = 1.125.
 */
using UnityEngine;

public class WallItem : AbsItem
{
    public WallItem()
    {
        
    }

    public override void Awake()
    {
        base.Awake();

        Vector3 localScale = _transform.localScale;

        float ratio = 1f * Screen.width / Screen.height;

        localScale.x = Mathf.Min(localScale.y * ratio, localScale.z * ratio);

        _transform.localScale = localScale;

    }
}

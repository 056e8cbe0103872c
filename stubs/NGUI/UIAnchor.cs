// Stand-in for NGUI's UIAnchor and UIStretch (the NGUI plug-in is not available here).
using UnityEngine;

// Places its object at a point of the screen, as a fraction of the screen's width and height.
public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

// Sizes its object as a fraction of the screen's width and height.
public class UIStretch : MonoBehaviour
{
	public Vector2 relativeSize = new Vector2(1f, 1f);
}

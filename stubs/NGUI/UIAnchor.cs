// Stand-in for NGUI's UIAnchor and UIStretch (the NGUI plug-in is not available here).
using UnityEngine;

// Holds the point of the screen, as a fraction of its width and height, that the game sets for its object;
// nothing is drawn, so the object is not moved.
public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

// Holds the size, as a fraction of the screen's width and height, that the game sets for its object;
// nothing is drawn, so the object is not resized.
public class UIStretch : MonoBehaviour
{
	public Vector2 relativeSize = new Vector2(1f, 1f);
}

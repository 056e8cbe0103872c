// Stand-in for the FingerGestures plug-in's finger events and swipe gesture (the plug-in is not available here).
using UnityEngine;

public class FingerEvent
{
	// Screen position in pixels, origin bottom-left.
	public Vector2 Position;
}

public class FingerDownEvent : FingerEvent
{
}

public class FingerMotionEvent : FingerEvent
{
}

public class FingerUpEvent : FingerEvent
{
}

public class SwipeGesture
{
}

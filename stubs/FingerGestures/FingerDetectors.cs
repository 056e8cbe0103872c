// Stand-in for the FingerGestures plug-in's finger detectors (the plug-in is not available here).
using UnityEngine;

// Each detector reads the first touch in its Update and tells its own object about it.
public class FingerDownDetector : MonoBehaviour
{
	void Update() { FingerTouch.Send<FingerDownEvent>(this, TouchPhase.Began, "OnFingerDown"); }
}

public class FingerMotionDetector : MonoBehaviour
{
	void Update() { FingerTouch.Send<FingerMotionEvent>(this, TouchPhase.Moved, "OnFingerMove"); }
}

public class FingerUpDetector : MonoBehaviour
{
	void Update() { FingerTouch.Send<FingerUpEvent>(this, TouchPhase.Ended, "OnFingerUp"); }
}

static class FingerTouch
{
	public static void Send<T>(MonoBehaviour detector, TouchPhase phase, string message) where T : FingerEvent, new()
	{
		if (Input.touchCount == 0) return;
		Touch touch = Input.GetTouch(0);
		if (touch.phase != phase) return;
		detector.SendMessage(message, new T { Position = touch.position }, SendMessageOptions.DontRequireReceiver);
	}
}

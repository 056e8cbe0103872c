// Stand-in for NGUI's UIEventListener (the NGUI plug-in is not available here).
using UnityEngine;

// Hears the messages that a touch sends to its object and raises them as delegates.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public VectorDelegate onDrag;
	public BoolDelegate onPress;
	public BoolDelegate onHover;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

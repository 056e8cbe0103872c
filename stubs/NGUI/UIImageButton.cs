// Stand-in for NGUI's UIImageButton (the NGUI plug-in is not available here).
using UnityEngine;

// Shows one of its sprite names on its target sprite as the button is hovered or pressed.
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	void OnHover(bool isOver) { SetSprite(isOver ? hoverSprite : normalSprite); }
	void OnPress(bool pressed) { SetSprite(pressed ? pressedSprite : normalSprite); }

	void SetSprite(string spriteName)
	{
		if (target == null) target = GetComponent<UISprite>();
		if (enabled && target != null) target.spriteName = spriteName;
	}
}

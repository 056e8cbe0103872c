// Stand-in for NGUI's UIImageButton (the NGUI plug-in is not available here).
using UnityEngine;

// Holds the sprite names of a button's states and the sprite that shows them; it draws nothing.
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
}

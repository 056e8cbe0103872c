// Stand-in for NGUI's widgets UIWidget, UILabel, UISprite and UITexture (the NGUI plug-in is not available here).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	// The atlas is named, as NGUIRes gives it ("UI/all.icon_gold6" -> atlas "all", sprite "icon_gold6").
	public string atlasName;
	public string spriteName;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
}

/*
 * Shows the shop panel under the top bar. A buy-button click becomes a purchase request, and the
 * button's grandparent name picks one of six packs.
 */
using UnityEngine;
using jalriNor.Legion.UI;
using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.Legion;

public class ShopState : AbsNGUIPanelState
{
	public TopBarHolder topBarHolder;
	public NGUICompHolder uiHolder;

	public override void Init()
	{
		topBarHolder = AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f))) as TopBarHolder;
		uiHolder = AddCompHolder(new NGUICompHolder("shoppanel", new Vector2(0.5f, 0.5f), new Vector2(1.0f, 1.0f)));
	}

	public override void Reset(params object[] messages)
	{
		topBarHolder.Reset(messages);
		uiHolder.Reset(messages);

		DoodlePlatform.HideFeatureview();
	}

	public override void OnClick(GameObject go)
	{
		switch (go.name)
		{
			case "shop_buybutton":
				{
					int gemIndex = -1;
					// Grandparents named shop_gem1 to shop_gem6 map to 0 to 5; any other name
					// leaves -1, and nothing is bought.
					switch (go.transform.parent.parent.name)
					{
						case "shop_gem1":
							gemIndex = 0;
							break;
						case "shop_gem2":
							gemIndex = 1;
							break;
						case "shop_gem3":
							gemIndex = 2;
							break;
						case "shop_gem4":
							gemIndex = 3;
							break;
						case "shop_gem5":
							gemIndex = 4;
							break;
						case "shop_gem6":
							gemIndex = 5;
							break;
					}

					if (gemIndex >= 0)
					{
						DoodlePlatform.Purchase(gemIndex);
					}
					break;
				}
		}
	}

	public override void OnDrag(GameObject go, Vector2 delta) { }

	public override void OnPress(GameObject go, bool pressed) { }

	public override void OnHover(GameObject go, bool isOver) { }
}

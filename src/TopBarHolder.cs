/*
 * Top bar shared by several panels. It listens for item updates to keep the gold label current and
 * shows either a back button or a settings button. Its clicks go to the shop, the previous panel
 * or the options panel.
 */
using UnityEngine;
using jalriNor.Legion.UI;
using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.Legion;
using jalriNor.Excel;

public class TopBarHolder : NGUICompHolder
{
	public TopBarHolder(string prefabName, Vector2 relativeOffset, Vector2 relativeSize)
		: base(prefabName, relativeOffset, relativeSize)
	{
		// Registered at construction and released in Destroy, so a holder that is never destroyed
		// stays subscribed.
		Singleton<DoodleLegion>.Instance.EventRegister<ItemInfo>(OnItemInfo);
	}

	public override void Destroy()
	{
		base.Destroy();
		Singleton<DoodleLegion>.Instance.EventUnregister<ItemInfo>(OnItemInfo);
	}

	void OnItemInfo(ItemInfo itemInfo)
	{
		// Updates for other item IDs are ignored.
		if (itemInfo.ID.Equals(GameData.ID_GOLD))
		{
			GetComponent<UILabel>("main_page_gold/main_page_num_gold").text = itemInfo.count.ToString();
		}
	}

	public override void Reset(params object[] messages)
	{
		// Reset reads the stored gold directly instead of waiting for an event, and it always
		// shows the back button.
		OnItemInfo(GameData.Instance.GetItemInfo(GameData.ID_GOLD));
		ShowBack(true);
	}

	public void ShowBack(bool showBack)
	{
		if (showBack)
		{
			GetChild("main_page_back").SetActiveRecursively(true);
			GetChild("main_page_setting").SetActiveRecursively(false);
		}
		else
		{
			GetChild("main_page_back").SetActiveRecursively(false);
			GetChild("main_page_setting").SetActiveRecursively(true);
		}
	}

	public override void OnClick(GameObject go)
	{
		switch (go.name)
		{
			case "main_page_addbutton":
				Singleton<DoodleLegion>.Instance.UINext<ShopState>();
				break;
			case "main_page_back":
				Singleton<DoodleLegion>.Instance.UILast();
				break;
			case "main_page_setting":
				Singleton<DoodleLegion>.Instance.UINext<OptionState>();
				break;
		}
	}

	public override void OnDrag(GameObject go, Vector2 delta) { }

	public override void OnPress(GameObject go, bool pressed) { }

	public override void OnHover(GameObject go, bool isOver) { }
}

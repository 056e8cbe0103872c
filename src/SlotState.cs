/*
 * Runs the knife slot machine. A spin plays a short three-frame lever animation, asks GameData for
 * a knife, and locks the UI for 2.2 seconds before showing the result. A duplicate is converted to
 * 40 gold and opens the collect screen. A new knife is saved and shown with a play button that
 * starts the default game with it. Reset picks the won-knife view or the question-mark view from
 * its first message.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Unity;
using jalriNor.Excel;

public class SlotState : AbsNGUIPanelState
{
	public TopBarHolder topBarHolder;
	public NGUICompHolder uiHolder;

	public KnifeInfo knifeInfo;
	public TweenStretchRelative slotTween;
	/// <summary>
	/// Counts duplicate results in a row; after five of them the next spin calls ForceNewKnife
	/// instead.
	/// </summary>
	private int ownedCount = 0;

	public override void Init()
	{
		topBarHolder = AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f))) as TopBarHolder;
		uiHolder = AddCompHolder(new NGUICompHolder("slotpanel", new Vector2(0.5f, 0.5f), new Vector2(1.0f, 1.0f)));

		ShowSlotNum(1);
		slotTween = uiHolder.GetChild("slot_window/slot_wenhao/slot_wenhao").GetComponent<TweenStretchRelative>();
	}

	public override void Reset(params object[] messages)
	{
		topBarHolder.Reset(messages);
		uiHolder.Reset(messages);

		// The first message, if present, must be a KnifeInfo or null; with no messages the won
		// knife is cleared.
		if (messages.Length > 0)
		{
			knifeInfo = (KnifeInfo)messages[0];
		}
		else
		{
			knifeInfo = null;
		}

		if (knifeInfo != null)
		{
			uiHolder.GetChild("slot_play").SetActiveRecursively(true);
			uiHolder.GetChild("slot_window/slot_knifeget").SetActiveRecursively(true);
			uiHolder.GetChild("slot_window/slot_wenhao").SetActiveRecursively(false);
		}
		else
		{
			uiHolder.GetChild("slot_play").SetActiveRecursively(false);
			uiHolder.GetChild("slot_window/slot_knifeget").SetActiveRecursively(false);
			uiHolder.GetChild("slot_window/slot_wenhao").SetActiveRecursively(true);
		}

		// Init and every Reset start from frame 1 with the stretch tween off.
		ShowSlotNum(1);
		slotTween.enabled = false;

		DoodlePlatform.HideFeatureview();
	}

	public override void OnClick(GameObject go)
	{
		switch (go.name)
		{
			case "slot_bashou_btn":
			case "slot_bgbutton":
				{
					if (!GameData.Instance.AllKinfeOwned())
					{
						{
							// The previous knife view is hidden and the question mark is shown
							// before the result arrives.
							uiHolder.GetChild("slot_window/slot_knifeget").SetActiveRecursively(false);
							uiHolder.GetChild("slot_window/slot_wenhao").SetActiveRecursively(true);

							SingletonScript<Handler>.Instance.StartCoroutine(ShowSlotAction());
							slotTween.enabled = true;
							uiHolder.GetChild("slot_play").SetActiveRecursively(false);

							// A null result opens the shop instead, while the animation already
							// started keeps running.
							KnifeInfo newKnifeInfo = GameData.Instance.BuyNewKnife();
							if (newKnifeInfo != null)
							{
								// On the sixth spin after five duplicates the result is replaced
								// by ForceNewKnife (no second charge), and the counter goes back to zero.
								if (ownedCount >= 5)
								{
									ownedCount = 0;
									newKnifeInfo = GameData.Instance.ForceNewKnife();
								}

								SingletonScript<SoundManager>.Instance.PlayEffect("slot");
								// The UI stays locked until the matching delayed callback unlocks
								// it 2.2 seconds later.
								SingletonScript<NGUIManager>.Instance.IsLocked = true;
								uiHolder.GetComponent<TweenAnchor>("slot_window").enabled = true;
								if (newKnifeInfo.IsOwned())
								{
									//获得的是重复刀
									ownedCount++;
									SingletonScript<Handler>.Instance.HandleDelay(() =>
									{
										uiHolder.GetComponent<TweenAnchor>("slot_window").enabled = false;
										SingletonScript<NGUIManager>.Instance.IsLocked = false;
										// Reset with no message clears knifeInfo and restores the
										// question-mark view before the collect screen opens.
										Reset();

										ItemInfo itemInfo = new ItemInfo();
										itemInfo.icon = "UI/all.icon_gold6";
										itemInfo.count = 40;
										GameData.Instance.UpdateItemInfo(GameData.ID_GOLD, 40);
										Singleton<DoodleLegion>.Instance.UINext<CollectState>(itemInfo);
									}, 2.2f, true);
								}
								else
								{
									//保存新刀
									SingletonScript<Handler>.Instance.HandleDelay(() =>
									{
										uiHolder.GetComponent<TweenAnchor>("slot_window").enabled = false;
										SingletonScript<NGUIManager>.Instance.IsLocked = false;
										// Reset must run first: it stores newKnifeInfo in
										// knifeInfo, which the icon line below reads.
										Reset(newKnifeInfo);

										GameData.Instance.UpdateItemInfo(newKnifeInfo.ID, 1);
										NGUIRes.SetIcon(uiHolder.GetComponent<UISprite>("slot_window/slot_knifeget/slot_knifeicon"), knifeInfo.Icon());
									}, 2.2f, true);

									Singleton<FlurryLogger>.Instance.Knife_Collection(newKnifeInfo.ID);
								}

								// Logged for both outcomes of a non-null spin.
								Singleton<FlurryLogger>.Instance.gold_Consume("Slot", 100);
							}
							else
							{
								Singleton<DoodleLegion>.Instance.UINext<ShopState>();
							}
						}
					}
					else
					{
						DoodlePlatform.Toast("All knives are unlocked!");
					}

					break;
				}
			case "slot_play":
				{
					Singleton<DoodleLegion>.Instance.UINext<PlayingState>();

					// The button is shown only by Reset with a knife, which is where knifeInfo is
					// set.
					Singleton<GameContext>.Instance.default_knife_id = knifeInfo.ID;
					SingletonScript<GameManager>.Instance.ChangeGame(Singleton<GameContext>.Instance.default_game_index);
					break;
				}
		}
	}

	public override void OnDrag(GameObject go, Vector2 delta) { }

	public override void OnPress(GameObject go, bool pressed) { }

	public override void OnHover(GameObject go, bool isOver) { }

	/// <summary>
	/// Frames come in pairs: 1 shows bashou and bashou2, 2 shows bashou3 and bashou4, and 3 shows
	/// bashou5 and bashou6. Any other value hides all six.
	/// </summary>
	private void ShowSlotNum(int num)
	{
		uiHolder.GetChild("slot_window/slot_knife_window/slot_bashou").SetActiveRecursively(num == 1);
		uiHolder.GetChild("slot_window/slot_knife_window/slot_bashou2").SetActiveRecursively(num == 1);
		uiHolder.GetChild("slot_window/slot_knife_window/slot_bashou3").SetActiveRecursively(num == 2);
		uiHolder.GetChild("slot_window/slot_knife_window/slot_bashou4").SetActiveRecursively(num == 2);
		uiHolder.GetChild("slot_window/slot_knife_window/slot_bashou5").SetActiveRecursively(num == 3);
		uiHolder.GetChild("slot_window/slot_knife_window/slot_bashou6").SetActiveRecursively(num == 3);
	}

	/// <summary>
	/// Steps through frames 2, 3 and back to 1 at 0.1-second intervals.
	/// </summary>
	private IEnumerator ShowSlotAction()
	{
		yield return new WaitForSeconds(0.1f);
		ShowSlotNum(2);

		yield return new WaitForSeconds(0.1f);
		ShowSlotNum(3);

		yield return new WaitForSeconds(0.1f);
		ShowSlotNum(1);
	}
}

/*
 * Shows the revive offer. The panel displays the score passed in, and a timer fails the round
 * after ten seconds unless the visit has changed. Declining fails the round and returns to play.
 * Accepting spends the revive through GameData and resumes, or opens the shop when that spend is
 * refused.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.Legion.UI;
using jalriNor.Legion;

public class SaveMeState : AbsNGUIPanelState
{
	public NGUICompHolder uiHolder;

	private int visits = 0;

	public override void Init()
	{
		uiHolder = AddCompHolder(new NGUICompHolder("savemepanel", new Vector2(0.5f, 0.5f), new Vector2(1.0f, 1.0f)));
	}

	public override void Reset(params object[] messages)
	{
		uiHolder.Reset(messages);
		// The score is shown only when there is exactly one message, and that message must be a
		// boxed int.
		if (messages.Length == 1)
		{
			uiHolder.GetComponent<UILabel>("saveme_score").text = ((int)messages[0]).ToString();
		}

		DoodlePlatform.HideFeatureview();

		// The pre-increment gives this visit a new number, so timers left from earlier visits no
		// longer match.
		SingletonScript<Handler>.Instance.StartCoroutine(QuitSaveMeC(++visits));
	}

	private IEnumerator QuitSaveMeC(int visit)
	{
		yield return new WaitForSeconds(10);

		// Fails the round only if the player is still on this panel, in the same visit, after 10
		// seconds.
		if (visit == visits && Singleton<DoodleLegion>.Instance.UICurrent() is SaveMeState)
		{
			SingletonScript<GameManager>.Instance.Fail();
			Singleton<DoodleLegion>.Instance.UINext<PlayingState>();
		}
	}

	public override void OnClick(GameObject go)
	{
		switch (go.name)
		{
			case "saveme_no":
				{
					SingletonScript<GameManager>.Instance.Fail();
					Singleton<DoodleLegion>.Instance.UINext<PlayingState>();
					break;
				}
			case "saveme_save":
				{
					if (GameData.Instance.SaveMe())
					{
						SingletonScript<GameManager>.Instance.currentGame.input.enabled = false;
						Singleton<DoodleLegion>.Instance.UINext<PlayingState>();
						SingletonScript<GameManager>.Instance.SaveMe();
						Singleton<FlurryLogger>.Instance.gold_Consume("SaveMe", 100);

						SingletonScript<Handler>.Instance.HandleDelay(() =>
						{
							SingletonScript<GameManager>.Instance.currentGame.input.enabled = true;
						}, 0.1f, true);
					}
					else
					{
						Singleton<DoodleLegion>.Instance.UINext<ShopState>();
					}
					break;
				}
		}
	}

	public override void OnDrag(GameObject go, Vector2 delta) { }

	public override void OnPress(GameObject go, bool pressed) { }

	public override void OnHover(GameObject go, bool isOver) { }

	/// <summary>
	/// The getter ignores whatever the setter stores and always yields null.
	/// </summary>
	public override global::jalriNor.UI.IUIState LastState { get { return null; } set { base.LastState = value; } }
}

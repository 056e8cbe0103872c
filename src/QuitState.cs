/*
 * Shows the quit dialog and lays out its title and buttons according to whether an exit ad is
 * ready. Button clicks map to more games, quit or dismiss, and LastState always resolves to
 * MainState.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.UI;
using jalriNor.Legion;
using jalriNor.Legion.UI;

public class QuitState : AbsNGUIDialogState
{
	public NGUICompHolder uiHolder;
	
	public override void Init ()
	{
		uiHolder = AddCompHolder(new NGUICompHolder("quitepanel", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f)));
	}
	

	public override void Reset(params object[] messages)
	{
		uiHolder.Reset(messages);
		
		DoodlePlatform.HideFeatureview();
		
        // When the small full-screen ad is ready, it is shown and the title and buttons are spread
        // apart (offsets 0.8975 and 0.123125). Otherwise they sit nearer each other at 0.6 and
        // 0.323125.
        if (DoodlePlatform.IsFullScreenSmallIsReady()) {
			DoodlePlatform.ShowExitAds();
			uiHolder.GetComponent<UIAnchor>("quite_title").relativeOffset = new Vector2(0.5f, 0.8975f);
			uiHolder.GetComponent<UIAnchor>("quite_button").relativeOffset = new Vector2(0.5f, 0.123125f);
        }
		else {
			uiHolder.GetComponent<UIAnchor>("quite_title").relativeOffset = new Vector2(0.5f, 0.6f);
			uiHolder.GetComponent<UIAnchor>("quite_button").relativeOffset = new Vector2(0.5f, 0.323125f);
		}
	}

	public override void OnClick (GameObject go)
	{
		// Each action accepts two button names. More games and no both hide the exit ad and return
		// via UILast, while yes quits the application without hiding it.
		switch (go.name)
		{
		case "quite_morebtn":
		case "quite_morebutton":
			DoodlePlatform.HideExitAds();
			DoodlePlatform.MoreGames();
			Singleton<DoodleLegion>.Instance.UILast();
			break;
		case "quite_yesbtn":
		case "quite_yesbutton":
			Application.Quit();
			break;
		case "quite_nobtn":
		case "quite_nobutton":
			DoodlePlatform.HideExitAds();
		 	Singleton<DoodleLegion>.Instance.UILast();
			break;
		}
	}
	
	public override void OnDrag (GameObject go, Vector2 delta)
	{
	}
	
	public override void OnPress (GameObject go, bool pressed)
	{
	}
	
	public override void OnHover (GameObject go, bool isOver)
	{
	}
	
	public override IUIState LastState {
		get {
			return SingletonScript<NGUIManager>.Instance.GetState<MainState>();
		}
		set {
			base.LastState = value;
		}
	}
}

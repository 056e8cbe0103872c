/*
 * Shows the rate panel under the shared top bar. Tapping the rate background calls
 * DoodlePlatform.Rate and logs the open, and LastState always resolves to MainState rather than
 * the stored value.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.UI;
using jalriNor.Legion;
using jalriNor.Legion.UI;

public class RateState : AbsNGUIPanelState
{
	public TopBarHolder topBarHolder;
	public NGUICompHolder uiHolder;
	
	public override void Init ()
	{
		topBarHolder = AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f))) as TopBarHolder;
		
		uiHolder = AddCompHolder(new NGUICompHolder("ratepanel", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f)));
	}
	
	public override void Reset(params object[] messages)
	{
		topBarHolder.Reset(messages);
		uiHolder.Reset(messages);
		
		// After both holders are reset, the platform feature view is hidden, as the other states
		// also do.
		DoodlePlatform.HideFeatureview();
	}

	public override void OnClick (GameObject go)
	{
		switch (go.name)
		{
		case "rate_rete_bg":
		{
			// Both the rate call and the logger call run on every tap, and no panel state changes.
			DoodlePlatform.Rate("com.example.knife");
			
			Singleton<FlurryLogger>.Instance.Rate_Open();
		}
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

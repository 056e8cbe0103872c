/*
 * Knife selection screen. Init builds the top bar and the knife panel and grabs the KnifeAdapter
 * on that panel. Reset resets both holders, hides the feature view and refills the adapter from
 * GameData.GetKnifeInfos. The slot button opens SlotState.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Devs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;

public class KnifeState : AbsNGUIPanelState
{

    //--------------data define-----------------
    public TopBarHolder topBarHolder;
    public NGUICompHolder uiHolder;
    public KnifeAdapter knifeAdapter;
    //-----------------component define-----------------
    public override void Init()
    {
        topBarHolder = (TopBarHolder)AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f)));
        uiHolder = AddCompHolder(new NGUICompHolder("knifepanel", new Vector2(0.5f, 0.5f), new Vector2(1, 1)));
        // The adapter is fetched only once, so the knifepanel object must carry a KnifeAdapter
        // before Reset runs.
        knifeAdapter = uiHolder.go.GetComponent<KnifeAdapter>();
    }
    
    public override void Reset(params object[] messages)
    {
        topBarHolder.Reset(messages);
        uiHolder.Reset(messages);
        DoodlePlatform.HideFeatureview();
        knifeAdapter.Items = GameData.Instance.GetKnifeInfos();
        knifeAdapter.Reset();
    }

    public override void OnClick(GameObject go)
	{
        switch (go.name)
        {
            case "knife_slotbutton":
                DoodleLegion.Instance.UINext<SlotState>();
                break;
        }
	}
	   public override void OnDrag(GameObject go, Vector2 delta)
    {

    }

    public override void OnPress(GameObject go, bool pressed)
    {

    }

    public override void OnHover(GameObject go, bool isOver)
    {

    }
}

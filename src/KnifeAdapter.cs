/*
 * Fills each row of the knife list and handles its two buttons. ResetView shows the equipped panel
 * for the equipped knife and the owned panel for the rest, where ownership picks a play look or a
 * lock look. Clicking an owned or equipped knife makes it the default and, 0.1 s later, starts the
 * default game in PlayingState. Clicking a locked knife opens SlotState.
 */
using UnityEngine;
using jalriNor.Achievements;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.UI;
using jalriNor.Unity;

public class KnifeAdapter : AbsListAdapter<KnifeInfo>
{
    //--------------data define-----------------
    //-----------------data define-----------------

    //--------------ui define-----------------
    public UITable uiTable;
    //-----------------ui define-----------------

    //--------------mono define-----------------
    //-----------------mono define-----------------
    public override void ResetView(int index, GameObject view)
    {
        KnifeInfo knifeInfo = GetItem(index);
        if (knifeInfo.IsEquiped())
        {
            GetChild<UIWidget>(view, "knife_equipped").gameObject.SetActiveRecursively(true);
            GetChild<UIWidget>(view, "knife_owed").gameObject.SetActiveRecursively(false);
        }
        else
        {
            GetChild<UIWidget>(view, "knife_equipped").gameObject.SetActiveRecursively(false);
            GetChild<UIWidget>(view, "knife_owed").gameObject.SetActiveRecursively(true);
            // Owned knives show the play icon and the owed sprite for the normal, hover and
            // pressed states alike. Unowned knives show the lock icon and the locked sprite.
            if (knifeInfo.IsOwned())
            {
                GetChild<UIWidget>(view, "knife_owed/knife_lockicon").gameObject.SetActiveRecursively(false);
                GetChild<UIWidget>(view, "knife_owed/knife_playicon").gameObject.SetActiveRecursively(true);
                GetChild<UISprite>(view, "knife_owed/knife_owed").spriteName = "owed";
                UIImageButton uiImageButton = GetChild<UIImageButton>(view, "knife_owed/knife_owed");
                uiImageButton.normalSprite = "owed";
                uiImageButton.hoverSprite = "owed";
                uiImageButton.pressedSprite = "owed";
            }
            else
            {
                GetChild<UIWidget>(view, "knife_owed/knife_lockicon").gameObject.SetActiveRecursively(true);
                GetChild<UIWidget>(view, "knife_owed/knife_playicon").gameObject.SetActiveRecursively(false);
                GetChild<UISprite>(view, "knife_owed/knife_owed").spriteName = "locked";
                UIImageButton uiImageButton = GetChild<UIImageButton>(view, "knife_owed/knife_owed");
                uiImageButton.normalSprite = "locked";
                uiImageButton.hoverSprite = "locked";
                uiImageButton.pressedSprite = "locked";
            }
        }

        // The knife_new badge shows only for the tag "new".
        if (knifeInfo.tag.Equals("new"))
        {
            GetChild<UISprite>(view, "knife_new").enabled = true;
        }
        else
        {
            GetChild<UISprite>(view, "knife_new").enabled = false;
        }


        NGUIRes.SetIcon(GetChild<UISprite>(view, "knife_equipped/knife_knife"), knifeInfo.Icon());
        NGUIRes.SetIcon(GetChild<UISprite>(view, "knife_owed/knife_knife"), knifeInfo.Icon());
        GetChild<UILabel>(view, "knife_equipped/knife_title").text = knifeInfo.name;
        GetChild<UILabel>(view, "knife_owed/knife_title").text = knifeInfo.name;
        NGUIClick uiClick = GetChild<NGUIClick>(view, "knife_equipped/knife_equipped");
        NGUIClick uiClick1 = GetChild<NGUIClick>(view, "knife_owed/knife_owed");

        // Each button carries its KnifeInfo in obj, which the handler casts back. Clearing
        // listeners before adding keeps one handler per button when a view is reset more than
        // once.
        uiClick.obj = knifeInfo;
        uiClick.ClearListener();
        uiClick.onClick += OnEquipClick;

        uiClick1.obj = knifeInfo;
        uiClick1.ClearListener();
        uiClick1.onClick += OnOwnClick;
    }
    private void OnEquipClick(GameObject go, object obj)
    {
        // No ownership check is made here, because only the equipped knife's panel is active to
        // hold this button.
        KnifeInfo knifeInfo = (KnifeInfo)obj;
        GameContext.Instance.default_knife_id = knifeInfo.ID;
        SingletonScript<Handler>.Instance.HandleDelay(delegate()
        {
            DoodleLegion.Instance.UINext<PlayingState>();
            SingletonScript<GameManager>.Instance.ChangeGame(GameContext.Instance.default_game_index);
        }, 0.1f);

    }
    private void OnOwnClick(GameObject go, object obj)
    {
        KnifeInfo knifeInfo = (KnifeInfo)obj;
        if (knifeInfo.IsOwned())
        {
            GameContext.Instance.default_knife_id = knifeInfo.ID;
            SingletonScript<Handler>.Instance.HandleDelay(delegate()
           {
               DoodleLegion.Instance.UINext<PlayingState>();
              SingletonScript<GameManager>.Instance.ChangeGame(GameContext.Instance.default_game_index);
           },0.1f);
        }
        else
        {
            DoodleLegion.Instance.UINext<SlotState>();
        }
    }
    public override void Reset()
    {
        base.Reset();
        // Reposition runs twice after base.Reset, at 0.3 s and again at 0.5 s, not at once.
        SingletonScript<Handler>.Instance.HandleDelay(delegate()
        {
            uiTable.Reposition();
        }, 0.3f);
        SingletonScript<Handler>.Instance.HandleDelay(delegate()
        {
            uiTable.Reposition();
        }, 0.5f);
    }
    public override Transform GetTransform()
    {
        // Supplies the UITable's transform to the base adapter.
        return uiTable.transform;
    }
}

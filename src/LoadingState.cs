/*
 * Shows a full-screen loading panel whose knife sprite slides right as a scene loads. Init builds
 * the panel and finds the knife anchor, after which ClearProgress puts the knife at its start and
 * UpdateProgress moves it on.
 */
using UnityEngine;

public class LoadingState : jalriNor.Legion.UI.AbsNGUIPanelState
{
    public LoadingUIHolder loadinguiholder;
    public UIAnchor knifeAnchor;

    public LoadingState()
    {
    }

    public override void Init()
    {
        this.loadinguiholder = (LoadingUIHolder) this.AddCompHolder(new LoadingUIHolder("loadingpanel", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f)));
        this.knifeAnchor = this.loadinguiholder.GetComponent<UIAnchor>("loading_loading/loading_knife1");
    }

    public void UpdateProgress(float progress)
    {
        // Mathf.Lerp clamps progress to 0..1 and maps it onto 0.15..0.95, and Max keeps the knife
        // from moving back; progress 0.5 gives 0.55, but an offset already at 0.6 stays 0.6.
        this.knifeAnchor.relativeOffset.x = Mathf.Max(this.knifeAnchor.relativeOffset.x, Mathf.Lerp(0.15f, 0.95f, progress));
    }

    public void ClearProgress()
    {
        this.knifeAnchor.relativeOffset.x = 0.15f;
    }

    public override void Reset(params object[] messages)
    {
        this.loadinguiholder.Reset(messages);
    }
    public override void OnClick(GameObject go)
    {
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

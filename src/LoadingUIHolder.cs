/*
 * Holds the loading panel prefab and passes its placement and size to the base holder; reset and
 * every input handler do nothing, as each switch on the object name has no cases.
 */
using UnityEngine;

public class LoadingUIHolder : jalriNor.Legion.UI.NGUICompHolder
{
    public LoadingUIHolder(string prefabName, Vector2 relativeOffset, Vector2 relativeSize)
        : base(prefabName, relativeOffset, relativeSize)
    {
    }

    public override void Reset(params object[] messages)
    {
    }

    public override void OnClick(GameObject go)
    {
        switch (go.name)
        {
        }
    }

    public override void OnDrag(GameObject go, Vector2 delta)
    {
        switch (go.name)
        {
        }
    }

    public override void OnPress(GameObject go, bool pressed)
    {
        switch (go.name)
        {
        }
    }

    public override void OnHover(GameObject go, bool isOver)
    {
        switch (go.name)
        {
        }
    }
}

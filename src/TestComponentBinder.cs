/*
 * Holds inspector references to a GameObject, a Transform and a UISprite, with no behaviour of its
 * own.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Devs;
using jalriNor.Excel;

public class TestComponentBinder : MonoBehaviour
{
    public GameObject testGo;
    public Transform testTrans;
    public UISprite testSprite;
}

/*
 * Runs the knife-flip mini game inside the AbsGame lifecycle. OnInit loads its light, input, base
 * item, walls, coin and chest from resources when they are not assigned and hides them all.
 * OnStart rerolls the spawn intervals, shows the scene, fixes the camera pose and sets the knife
 * on its base. Each frame, OnUpdate reports a failure the first time the knife leaves a bounding
 * box. The canCheck gate and delayed input re-enables tie this check to the OnFail, OnSaveMe and
 * OnScore handlers.
 */
using UnityEngine;
using Object=UnityEngine.Object;
using jalriNor.Unity;
using jalriNor.Excel;
using jalriNor.Cs;

public class FlipGame : AbsGame
{
    public GameObject lightGo;
    public GameObject wallGo;
    public GameObject hitWallGo;
    public FlipBaseItem baseItem;
    public GoldItem goldItem;
    public GoldItem chestItem;
    /// <summary>
    /// Number of successes between coin spawns; chestMode plays the same role for chests, and both
    /// are rerolled after each spawn.
    /// </summary>
    public int goldMode = 3;
    public int chestMode = 6;

    /// <summary>
    /// og_success_count values at the last coin and chest spawns, measured against goldMode and
    /// chestMode.
    /// </summary>
    public int lastGoldCount = 0;
    public int lastChestCount = 0;
    private float lastScoreTime;

    /// <summary>
    /// Cleared when the out-of-bounds failure fires so it is handled once; the delayed callbacks in
    /// OnStart and OnSaveMe set it back.
    /// </summary>
    private bool canCheck = true;

    public override void OnInit()
    {
        base.OnInit();
        if (lightGo == null)
        {
            lightGo = jalriNor.Legion.Routers.Common.ResourcesProvider.Instantiate<GameObject>("FlipGame/Directional light_mission01");
        }
        lightGo.SetActiveRecursively(false);
        if (input == null)
        {
            input = jalriNor.Legion.Routers.Common.ResourcesProvider.InstantiateComponent<AbsInput>("FlipGame/FlipInput");
        }
        input.gameObject.SetActiveRecursively(false);
        if (baseItem == null)
        {
            // High-level systems get the full base prefab, and the rest get the "_low" variant.
            if (SysInfoManager.IsSysLevelHigh)
            {
                baseItem = jalriNor.Legion.Routers.Common.ResourcesProvider.InstantiateComponent<FlipBaseItem>("FlipGame/FlipBaseItem");
            }
            else
            {
                baseItem = jalriNor.Legion.Routers.Common.ResourcesProvider.InstantiateComponent<FlipBaseItem>("FlipGame/FlipBaseItem_low");
            }
        }
        baseItem.gameObject.SetActiveRecursively(false);
        if (wallGo == null)
        {
            wallGo = jalriNor.Legion.Routers.Common.ResourcesProvider.Instantiate<GameObject>("FlipGame/Wall_Gray_01");
        }
        wallGo.SetActiveRecursively(false);
        if (hitWallGo == null)
        {
            hitWallGo = jalriNor.Legion.Routers.Common.ResourcesProvider.Instantiate<GameObject>("ShootFruitsGame/HitWall");
        }
        hitWallGo.SetActiveRecursively(false);
        if (goldItem == null)
        {
            goldItem = jalriNor.Legion.Routers.Common.ResourcesProvider.InstantiateComponent<GoldItem>("Knife/coin_01");
        }
        goldItem.gameObject.SetActiveRecursively(false);
        if (chestItem == null)
        {
            chestItem = jalriNor.Legion.Routers.Common.ResourcesProvider.InstantiateComponent<GoldItem>("Knife/chest_01");
        }
        chestItem.gameObject.SetActiveRecursively(false);
    }

    public override void OnStart()
    {
        base.OnStart();
        lastGoldCount = 0;
        lastChestCount = 0;
        // Integer Random.Range excludes its maximum, so chestMode is 6 to 11 and goldMode is 3 to
        // 6.
        chestMode = Random.Range(6, 12);
        goldMode = Random.Range(3, 7);
        lightGo.SetActiveRecursively(true);
        input.gameObject.SetActiveRecursively(true);
        baseItem.gameObject.SetActiveRecursively(true);
        // Coin and chest start hidden; NewKnifePosition may show one of them again.
        goldItem.gameObject.SetActiveRecursively(false);
        chestItem.gameObject.SetActiveRecursively(false);
        ResetKnife();
        NewKnifePosition();

        // Fixed camera pose with a 20-degree field of view; the wall is then placed at the
        // camera's position.
        CameraManager.Instance.transform.position = new Vector3(0f, 1.04512f, -7.420874f);
        CameraManager.Instance.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        CameraManager.Instance._camera.fieldOfView = 20f;
        wallGo.transform.localPosition = CameraManager.Instance.transform.position;
        wallGo.SetActiveRecursively(true);
        hitWallGo.SetActiveRecursively(true);
        
        // Input and the bounds check only come back on after a 0.1-second delay.
        Handler.Instance.HandleDelay(delegate()
        {
            input.enabled = true;
            canCheck = true;
        }, 0.1f, true);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        lightGo.SetActiveRecursively(false);
        input.gameObject.SetActiveRecursively(false);
        baseItem.gameObject.SetActiveRecursively(false);
        wallGo.SetActiveRecursively(false);
        hitWallGo.SetActiveRecursively(false);
        goldItem.gameObject.SetActiveRecursively(false);
        chestItem.gameObject.SetActiveRecursively(false);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (input.knife != null)
        {
            // The knife counts as lost when x leaves [-1, 1] or y leaves [-2, 5].
            if (input.knife.transform.position.x > 1f || input.knife.transform.position.x < -1f || input.knife.transform.position.y < -2f || input.knife.transform.position.y > 5f)
            {
                if (canCheck)
                {
                    // Cleared first, so later frames with the knife still out of bounds do
                    // nothing.
                    canCheck = false;
                    input.knife.gameObject.SetActiveRecursively(false);
                    input.knife._rigidbody.isKinematic = true;
                    input.knife._rigidbody.useGravity = false;
                    SoundManager.Instance.PlayEffect("cut_wrong", false);
                    CameraManager.Instance.Shake(0.2f, 0.4f);
                    // GameManager.OnFail either opens the save-me screen or calls Fail, which
                    // comes back into this class's OnFail and restarts the game.
                    GameManager.Instance.OnFail();
                    baseItem.SetPosition(input.knife);
                }
            }
        }
    }

    public override void OnFail()
    {
        base.OnFail();
        // OnStart schedules its own re-enable; input is then disabled and enabled again after
        // another 0.1 seconds.
        OnStart();
        input.enabled = false;
        Handler.Instance.HandleDelay(delegate()
        {
            input.enabled = true;
        }, 0.1f, true);
    }

    public override void OnSaveMe()
    {
        base.OnSaveMe();
        input.enabled = false;
        Handler.Instance.HandleDelay(delegate()
        {
            ResetKnife();
            NewKnifePosition();
            input.enabled = true;
            canCheck = true;
        }, 0.1f, true);
    }

    public override void OnScore(int score)
    {
        base.OnScore(score);
        input.enabled = false;
        // Keeps the highest og_score reached in this mode.
        Singleton<GameContext>.Instance.st_max_score_flip = Mathf.Max(Singleton<GameContext>.Instance.st_max_score_flip, Singleton<GameContext>.Instance.og_score);
        NewKnifePosition();
        Handler.Instance.HandleDelay(delegate()
        {
            input.enabled = true;
        }, 0.5f, true);
    }

    private void ResetKnife()
    {
        // Kinematic, no gravity and a trigger collider hold the knife still on the base until
        // input launches it.
        input.knife._rigidbody.isKinematic = true;
        input.knife._rigidbody.useGravity = false;
        input.knife.SetColliderIsTrigger(true);
        baseItem.SetPosition(input.knife);
        baseItem.Reset();
        input.knife.gameObject.SetActiveRecursively(true);
    }

    private void NewKnifePosition()
    {
        baseItem.Reset();
        input.knife._rigidbody.isKinematic = true;
        input.knife._rigidbody.useGravity = false;
        input.knife.SetColliderIsTrigger(true);
        input.knife.Rotate(false, 0.0f);
        // The randomized point places only the coin or chest: x is in [-0.3, 0.3], and y is 1 to
        // 1.2 above the knife, which itself is not moved.
        Vector3 position = input.knife._transform.position;
        position.x = Random.Range(-0.3f, 0.3f);
        position.y += Random.Range(1f, 1.2f);
        goldItem.gameObject.SetActiveRecursively(false);
        chestItem.gameObject.SetActiveRecursively(false);
        // The chest is checked first, and only one item appears per call. For example, with a
        // count of 14, lastChestCount 6 and chestMode 8, the chest shows with 8 to 15 gold, and
        // lastGoldCount does not advance.
        if (Singleton<GameContext>.Instance.og_success_count - lastChestCount >= chestMode)
        {
            lastChestCount = Singleton<GameContext>.Instance.og_success_count;
            chestItem.goldCount = Random.Range(8, 16);
            chestItem.gameObject.SetActiveRecursively(true);
            chestItem._transform.position = position;
            chestMode = Random.Range(6, 12);
        }
        else if (Singleton<GameContext>.Instance.og_success_count - lastGoldCount >= goldMode)
        {
            lastGoldCount = Singleton<GameContext>.Instance.og_success_count;
            goldItem.gameObject.SetActiveRecursively(true);
            goldItem._transform.position = position;
            goldMode = Random.Range(3, 7);
        }
    }

    private void UpdateLevel()
    {
    }

    public override void OnScoreItem(AbsScoreItem scoreItem)
    {
        base.OnScoreItem(scoreItem);
        // Real time is used, so the value is not affected by Time.timeScale.
        lastScoreTime = Time.realtimeSinceStartup;
    }
}

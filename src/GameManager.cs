/*
 * Builds the list of mini games and runs the selected one, forwarding Update to it. Awake picks
 * the games by system level, calls OnInit on each, then ChangeGame starts the default one, loading
 * its knife before OnStart. Scoring, rotation bonuses and failure flow through here into
 * GameContext counters: gold rewards, the save-me or fail choice, the rate prompt, ads and
 * analytics. Time stamps debounce how fast success and failure counters can rise. The static
 * LoadKnife builds a constrained knife, with an optional trail, from resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion.Routers.Common;
using jalriNor.Unity;
using jalriNor.Unity.GameObjects;
using jalriNor.Legion;

public class GameManager : SingletonScript<GameManager>
{
    /// <summary>
    /// Index order matters: on high-level systems 0 is FlipGame, 1 GameThree, 2 ShootFruitsGame and
    /// 3 JumpGame; otherwise only index 0 exists.
    /// </summary>
    public List<AbsGame> games = new List<AbsGame>();

    public AbsGame currentGame;

    public bool jumpMove = true;
    public float jumpTime = 3f;
    public Vector2 jumpFromRangeX = new Vector2(-0.8f, -1.1f);
    public Vector2 jumpToRangeX = new Vector2(1f, 2f);
    public Vector2 jumpRangeX = new Vector2(0.8f, 1.1f);
    public Vector2 jumpRangeY = new Vector2(0.7f, 1.5f);
    public Vector2 jumpSizeX = new Vector2(0.5f, 1.5f);
    public Vector2 jumpSizeY = new Vector2(0.5f, 1.5f);

    public int fruitCount = 3;
    public bool fruitMove = true;
    public float fruitTime = 3f;
    public Vector2 frutisFromRangeY = new Vector2(-0.5f, 1f);
    public Vector2 fruitsToRangeY = new Vector2(1f, 2f);

    /// <summary>
    /// Every successMode-th counted success grants a random gold reward.
    /// </summary>
    public int successMode = 10;

    private float lastScoreTime = 0f;
    private float lastFailedTime = 0f;

    public override void Awake()
    {
        base.Awake();
        if (SysInfoManager.IsSysLevelHigh)
        {
            games.Add(new FlipGame());
            games.Add(new GameThree());
            games.Add(new ShootFruitsGame());
            games.Add(new JumpGame());
        }
        else
        {
            games.Add(new FlipGame());
        }
        for (int i = 0; i < games.Count; i++)
        {
            AbsGame game = games[i];
            game.OnInit();
        }
        // default_game_index must be within the list, or the list indexer throws.
        ChangeGame(Singleton<GameContext>.Instance.default_game_index);
    }

    void Update()
    {
        if (currentGame != null)
        {
            currentGame.OnUpdate();
        }
    }

    public AbsGame GetGame(int index)
    {
        return games[index];
    }

    public virtual void ChangeGame(int index)
    {
        // The game is fetched before the current one is torn down, so a bad index throws with the
        // current game intact.
        AbsGame game = GetGame(index);
        if (currentGame != null)
        {
            currentGame.OnDestroy();
        }
        currentGame = game;
        // The knife is loaded before OnStart, because the games' start code reads input.knife.
        currentGame.input.LoadKnife();
        currentGame.input.enabled = true;
        currentGame.OnStart();
    }

    public virtual void StartGame(AbsGame game)
    {
        currentGame.OnStart();
        currentGame.input.enabled = true;
    }

    public virtual void OnScore(AbsScoreItem scoreItem)
    {
        // For example, an item score of 2 with a knife score_rate of 3 gives 6.
        int score = scoreItem.score * currentGame.input.knife.knifeInfo.score_rate;
        currentGame.input.enabled = true;
        currentGame.OnScore(score);
        currentGame.OnScoreItem(scoreItem);
        // Successes count at most once per 0.5 seconds, so several items hit together count once;
        // with successMode 10, counts 10, 20 and so on award 3 to 9 gold.
        if (Time.realtimeSinceStartup - lastScoreTime > 0.5f)
        {
            ++Singleton<GameContext>.Instance.og_success_count;
            lastScoreTime = Time.realtimeSinceStartup;
            if (Singleton<GameContext>.Instance.og_success_count > 0 && Singleton<GameContext>.Instance.og_success_count % successMode == 0)
            {
                int value = UnityEngine.Random.Range(3, 10);
                NGUIManager.Instance.GetState<PlayingState>().ShowGold(new Vector2(0.6f, 0.6f), new Vector2(0.95f, 0.95f), value);
                GameData.Instance.UpdateItemInfo(GameData.ID_GOLD, value);
                SoundManager.Instance.PlayEffect("coins_drop", false);
                // The effect appears 10 units ahead of the camera and 1 unit up, in the camera's
                // rotated frame.
                EffectManager.Instance.Play("FX_gold_upgrade_01", CameraManager.Instance._camera.transform.position + CameraManager.Instance._camera.transform.rotation * new Vector3(0f, 1f, 10f), Vector3.zero, null, 1f);
            }
        }
        
        // FlipGame keeps its trail after a score; every other mode clears and disables it.
        if (currentGame.input.knife.weaponTrail != null && !(currentGame is FlipGame))
        {
            currentGame.input.knife.weaponTrail.ClearTrail();
            currentGame.input.knife.weaponTrail.enabled = false;
        }
    }

    public virtual void OnRotate(AbsKnife knife)
    {
        // The rotation bonus is twice the knife's score_rate, added straight to og_score without
        // going through the game's OnScore.
        int score = currentGame.input.knife.knifeInfo.score_rate*2;
        Singleton<GameContext>.Instance.og_score += score;
        NGUIManager.Instance.GetState<PlayingState>().ShowRotate(knife);
    }

    public virtual void OnFail()
    {
        int score = Singleton<GameContext>.Instance.og_score;
        // A score of 6 or more offers the save-me screen with the score; lower scores fail at
        // once.
        if (score >= 6)
        {
            Singleton<DoodleLegion>.Instance.UINext<SaveMeState>(Singleton<GameContext>.Instance.og_score);
        }
        else
        {
            Fail();
        }
        if (currentGame.input.knife.weaponTrail != null)
        {
            currentGame.input.knife.weaponTrail.ClearTrail();
            currentGame.input.knife.weaponTrail.enabled = false;
        }
    }

    public virtual void Fail()
    {
        int score = Singleton<GameContext>.Instance.og_score;
        // Integer division: a score of 27 gives 2 gold.
        int goldCount = Singleton<GameContext>.Instance.og_score / 10;
        currentGame.OnFail();
        // Failures within one second of the last counted one do not raise os_failed_count.
        if (Time.realtimeSinceStartup - lastFailedTime > 1f)
        {
            lastFailedTime = Time.realtimeSinceStartup;
            Singleton<GameContext>.Instance.os_failed_count++;
        }
        
        if (SysInfoManager.IsSysLevelHigh)
        {
            // The rate prompt appears once, since TMP_RATE is stored after it shows; a failure
            // that shows it skips the ad check for that time.
            if (score >= 6 && !Singleton<GameContext>.Instance.GetKvPref<bool>("TMP_RATE", false))
            {
                Handler.Instance.HandleDelay(delegate()
                {
                    Singleton<DoodleLegion>.Instance.UINext<RateState>();
                    Singleton<GameContext>.Instance.SetKvPref<bool>("TMP_RATE", true);
                }, 0.1f, true);
            }
            else if (Singleton<GameContext>.Instance.os_failed_count%5 == 0 || score >= 12)
            {
                DoodlePlatform.ShowAds();
            }
        }
        else
        {
            if (Singleton<GameContext>.Instance.os_failed_count%5 == 0 || score >= 12)
            {
                DoodlePlatform.ShowAds();
            }
        }
        GameData.Instance.UpdateItemInfo(GameData.ID_GOLD, goldCount);
        Handler.Instance.HandleDelay(() => FlurryLogger.Instance.gold_Out("Play", goldCount), 0.1f, true);

        // FlipGame has no branch here, so its failures log no mode score.
        if (currentGame is JumpGame)
        {
            FlurryLogger.Instance.Mode_1_Score(score);
        }
        else if (currentGame is ShootFruitsGame)
        {
            FlurryLogger.Instance.Mode_2_Score(score);
        }
        else if (currentGame is GameThree)
        {
            FlurryLogger.Instance.Mode_3_Score(score);
        }
    }

    public virtual void SaveMe()
    {
        currentGame.OnSaveMe();
    }

    public static AbsKnife LoadKnife()
    {
        KnifeInfo knifeInfo = GameData.Instance.GetKnifeInfo(Singleton<GameContext>.Instance.default_knife_id);
        return LoadKnife(knifeInfo);
    }

    /// <summary>
    /// The model is loaded from "Knife/" plus model_id. The OR keeps any constraints the prefab
    /// already has while freezing z movement and x/y rotation, so the knife moves in the XY plane
    /// and spins only about z.
    /// </summary>
    public static AbsKnife LoadKnife(KnifeInfo knifeInfo)
    {
        GameObject gameObject = ResourcesProvider.Instantiate<GameObject>("Knife/" + knifeInfo.model_id);
        Rigidbody rigidbody = gameObject.GetComponentOrNew<Rigidbody>();
        rigidbody.constraints |= RigidbodyConstraints.FreezePositionZ;
        rigidbody.constraints |= RigidbodyConstraints.FreezeRotationX;
        rigidbody.constraints |= RigidbodyConstraints.FreezeRotationY;
        AbsKnife knife = gameObject.GetComponentOrNew<Knife>();
        knife.knifeInfo = knifeInfo;

        // The trail is attached only on high-level systems; otherwise weaponTrail is not set here,
        // and callers check it for null.
        if (SysInfoManager.IsSysLevelHigh)
        {
            GameObject go = ResourcesProvider.Instantiate<GameObject>("Knife/FX_Trail_01");
            // The model must have a "Point_Trail" child, or Find returns null and this line
            // throws.
            go.transform.parent = knife.transform.Find("Point_Trail").transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;

            knife.weaponTrail = go.GetComponent<WeaponTrail>();
        }
        return knife;
    }
}

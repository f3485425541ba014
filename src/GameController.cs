/*
 * Drives one race round as a state machine over GameState. SetMenu resets player, AI and UI to the
 * menu, and SetGame starts a countdown coroutine that then releases the player and the AIs. A
 * round ends through SetLevelComplete, or through SetGameRevive followed by ReviveCallBack, which
 * either resumes play or calls SetGameover. While the state is GAME, Update ranks the player
 * against the AI spline followers every frame, and that ranking feeds the finish-screen rewards
 * and analytics. Other classes reach the controller through the static Instance set in Awake, and
 * COINS and gameState are static as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Dreamteck.Splines;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Cached UIManager reference, filled lazily by UIMng.
    /// </summary>
    private UIManager uiManager;

    /// <summary>
    /// Looks up UIManager.Instance only while the cache is null, so a manager that does not exist
    /// yet on the first call is looked up again on the next one.
    /// </summary>
    public UIManager UIMng
    {
        get
        {
            if (null == uiManager)
            {
                uiManager = UIManager.Instance;
            }

            return uiManager;
        }
    }

    /// <summary>
    /// 合成车是的冷却时间，减主机性能消耗
    /// </summary>
    public bool HechengCD = true;

    #region 合成冷却设置

    /// <summary>
    /// Starts the merge cooldown only when HechengCD is true. StartCoroutine runs Hecehng up to its
    /// first yield at once, so the flag is already false when this returns, and later calls are
    /// ignored until the cooldown ends.
    /// </summary>
    public void HecehngCD1()
    {
        if (HechengCD)
        {
            StartCoroutine(Hecehng());

        }
    }

    /// <summary>
    /// Clears HechengCD for a number of seconds parsed from the config field shockNum, then sets it
    /// again. If that field is not an integer string, int.Parse throws after the flag was cleared,
    /// and the flag stays false.
    /// </summary>
    IEnumerator Hecehng()
    {
        HechengCD = false;
        yield return new WaitForSeconds(int.Parse(GameData.Instance.waterParkMessage.shockNum));
        HechengCD = true;
    }
    #endregion

    /// <summary>
    /// 是否可以复活
    /// </summary>
    public bool CanRevive
    {
        // Reviving needs ad display to be allowed by TJCfgHelp and at least one revive left.
        // SetMenu refills ReveiveCount, and each successful ReviveCallBack spends one.
        get
        {
            if (!TJCfgHelp.TJCfgCanShowAD())
            {
                return false;
            }
            return ReveiveCount > 0;
        }
    }

    public Camera UiCamera;
    public Camera GameCamera;
    /// <summary>
    /// Revives granted per round; SetMenu copies this value into ReveiveCount.
    /// </summary>
    public const int SUMREVIVECOUNT = 1;
    /// <summary>
    /// Actual game state.
    /// </summary>
    public static GameState gameState;

        /// <summary>
        /// Actual Player coin amount.
        /// </summary>
        [Header(" Static ")]
    public static int COINS;

    /// <summary>
    /// Ai Manager script.
    /// </summary>
    [Header(" Managers ")]
    public AIManager aiManager;

    /// <summary>
    /// Player controller script.
    /// </summary>
    public PlayerController playerController;

    /// <summary>
    /// Vibrator script.
    /// </summary>
    Vibrator vibrator;

    /// <summary>
    /// Set true when camera looks at player.
    /// </summary>
    bool cameraLookPlayer;

    /// <summary>
    /// Countdown is ready.
    /// </summary>
    public bool istart;

    /// <summary>
    /// Player menu status canvases.
    /// </summary>
    [Header(" Canvases ")]
    public CanvasGroup GAME;
    public CanvasGroup LEVELCOMPLETE;
    public CanvasGroup GAMEOVER;
    public CanvasGroup GAMEREVIVE;
    public CanvasGroup[] canvases;

    /// <summary>
    /// Game UI components.
    /// </summary>
    [Header(" UI Stuff ")]
    public Text timerText;
    public Text liveRankingText;
    public Text levelText;
    public Text KillScoreText;
    public Text DiamondRw;
    public Text DiamondRwSingle;
    public Transform killTransform;
    public Transform RewardGet;


    /// <summary>
    /// Rebuilt by NpcAndPlayerRank on every ranked frame and left sorted by progress, highest
    /// first. SetLevelComplete reads the last ordering for its analytics events.
    /// </summary>
    [Header("排行榜中所有玩家的信息")]
    [SerializeField]
    public List<PlayerInfo> NPCAndPlayerRankList = new List<PlayerInfo>();

    /// <summary>
    /// One ranking row: name, spline progress percent, player or NPC, and the character transform,
    /// which for an NPC must carry an AiLogic component.
    /// </summary>
    [Serializable]
    public class PlayerInfo
    {
        [SerializeField]
        public  string PlayerName;
        [SerializeField]
        public double PlayerPercent;
        [SerializeField]
        public EnumPlayerType PlayerTypeEnum;
        [SerializeField]
        public Transform PlayerTransform;
        [SerializeField]
        public int PlayerRank;
    }
    [Serializable]
    public enum EnumPlayerType
    {
        Player,
        NPC
    }

    /// <summary>
    /// Round phases. Update ranks players only in GAME, and each Set method below switches to its
    /// own phase.
    /// </summary>
    public enum GameState
    {
        MENU,
        GAME,
        LEVELCOMPLETE,
        GAMEOVER,
        GAMEREVIVE
    }

    [Header("所有玩家在飞行时信息记录")]
    [SerializeField]
    public List<Vector3> NPCAndPlayerStarFlyInfoList = new List<Vector3>();
    /// <summary>
    /// 排行榜
    /// </summary>
    [Header(" Live Ranking ")]
    public SplineFollower[] followers;
    public Slider progressionSlider;
    /// <summary>
    /// The player's 1-based place, recomputed by RankPlayers. A value of 1 doubles the diamond
    /// reward in nextLevelButtonFuc and the labels in SetLevelComplete.
    /// </summary>
    public int playerRank;

    /// <summary>
    /// Skins of Car.
    /// </summary>
    public GameObject[] skins;

    public CarItem currentCar;

    public static GameController Instance;
    [Header(" Button ")]
    public Button NextLevelButton;
    public Button ADThreeGet;
    /// <summary>
    /// 一局中击杀数量变化
    /// </summary>
    int KillNum;

    /// <summary>
    /// 是否当前执行的是掉落挑战
    /// </summary>
    public bool IsFallGame;

    /// <summary>
    /// SetGameover adds one to this count on every call, and SetLevelComplete adds one only when a
    /// ranking list exists.
    /// </summary>
    public int FillTurn;
    public int DailyTurn;
    public bool ISGetReward;
    public bool IsChangeSkin;
    public int tryIndex;

    [Header("关卡进度")]
    public Slider LevelSlider;
    public Image NormalMap;
    public Image NextMap;
    public Image NextmapBg;
    public Sprite[] MapShow;
    public Text Level1;
    public Text Level2;
    public Text Level3;
    [Header("看广告复活")]
    public Button BtnReviveWatchAd;
    [Header("复活的进度")]
    public double Progress;
    /// <summary>
    /// Set to 9 on entering the revive state.
    /// </summary>
    [Header("复活倒计时")]
    public int TimeCount;

    /// <summary>
    /// Vibrates only on Android, creating the Vibrator on first use; on every other platform the
    /// call does nothing.
    /// </summary>
    public void Vibrate(long time)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (vibrator == null)
            {
                vibrator = new Vibrator();
            }
            vibrator.vibrate(time);
        }
    }

    /// <summary>
    /// Called once per kill. It buzzes for 100, raises this round's kill count in KillScoreText,
    /// and pops killTransform to 1.3 scale and back in 0.17 s each way. The callback tests
    /// killTransform because Unity's null check is also true for a destroyed object.
    /// </summary>
    public void KillShow()
    {
        Vibrate(100);
        KillNum++;
        KillScoreText.text = KillNum.ToString();
        killTransform.transform.DOScale(1.3f, 0.17f).OnComplete(() =>
        {
            if (killTransform != null)
            {
                killTransform.transform.DOScale(1, 0.17f);
            }
        });
    }

    /// <summary>
    /// Awake method.
    /// </summary>
    void Awake()
    {
        // Set in Awake so other objects can reach the controller from their own Start; multi-touch
        // is off so a single finger drives input.
        Instance = this;
        Input.multiTouchEnabled = false;

        // PlayerPrefs.GetInt returns 0 for a key never saved, so a fresh install starts with zero
        // coins.
        COINS = PlayerPrefs.GetInt("COINS");

        UpdateCoinsTexts();
    }
    public bool OfflineCanShow = true;
    /// <summary>
    /// Save the coins amount.
    /// </summary>
    public void UpdateCoinsTexts()
    {
        // Only writes COINS back to PlayerPrefs; no text is changed here.
        PlayerPrefs.SetInt("COINS", COINS);

    }
    /// <summary>
    /// Start method.
    /// </summary>
    void Start()
    {
        ISGetReward = true;
        Input.multiTouchEnabled = false;
        // The AIs are initialized before SetMenu, which resets the AI manager and reads the
        // player's follower progress.
        AIManager.Instance.InitializeAIs();
        SetMenu();
        StartCoroutine(IEnumerator_ShowUpAutoRefreshBanner());
    }



    /// <summary>
    /// Last frame's playerRank, so RankPlayers animates the label only when the place changes.
    /// </summary>
    int oldRank;
    /// <summary>
    /// Closes the finish screen. Scale 1 is the plain reward and 3 the ad-tripled one. Diamonds are
    /// 1×scale below first place and 2×scale in first; for example, first place after an ad gives
    /// 6, matching the X2/X6 labels. MapManager advances to the next level before SetMenu runs, so
    /// SetMenu reads the new level.
    /// </summary>
    public void nextLevelButtonFuc(int scale)
    {
        if (scale == 1)
        {
            TGAnalyzeEventHelp.AnalyzeEvent("PTend");
        }
        else
        {
            TGAnalyzeEventHelp.AnalyzeEvent("adend");
        }
        //判断是否最高奖励
        if (playerRank > 1)
        {
            GameData.Instance.diamondsNum += 1 * scale;
        }
        else
        {
            GameData.Instance.diamondsNum += 2 * scale;
        }

        UIManager.Instance.GetPanel(PanelType.GamePanel).OnExit();
        UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).ShowMainPanel();
        SoundControl.Instance.PlaySoundUI("umenucl01");
        SoundControl.Instance.StopWeatherBG();

        MapManager.Instance.SetNextLevel();
        MyUtils.HideAllCGs(canvases);
        SetMenu();
        CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 2, Vector3.zero);
    }

    public void nextLevelButtonAd()
    {
        // Shows a rewarded ad and triples the reward only when the callback reports success;
        // otherwise the plain amount is still granted.
        TJADHelp.ShowIncent((ok) =>
        {
            if (ok)
            {
                nextLevelButtonFuc(3);
            }
            else
            {
                nextLevelButtonFuc(1);
            }

        });
    }
    IEnumerator IEnumerator_ShowUpAutoRefreshBanner()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(150f);
        }
    }
    public bool GuideDaily = true;
    /// <summary>
    /// Update method.
    /// </summary>
    void Update()
    {
        // Escape, which Unity also reports for the Android back key, quits the app.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TJApp.Quit();
        }
        // Ranking runs every frame, but only during GAME and while cameraLookPlayer is false.
        if (cameraLookPlayer == false && gameState == GameState.GAME)
        {
            RankPlayers();

        }


    }
    /// <summary>
    /// Get a AI skin.
    /// </summary>
    /// <returns></returns>
    public GameObject GetAISKin()
    {
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Length-1
        // can be picked; an empty skins array throws.
        return skins[Random.Range(0, skins.Length)];
    }

    /// <summary>
    /// Get Player skins.
    /// </summary>
    /// <returns></returns>
    public GameObject GetPlayerSKin()
    {
        return null;
    }
    public void SetRevivePlayerAndNPCPosition()
    {

        playerController.ReviveAttachToRoad();
    }
    /// <summary>
    /// Method of ranking all players via percent in level.
    /// </summary>
    void RankPlayers()
    {
        // followers[0] is the player. The rank starts at the follower count and drops by one for
        // each AI strictly behind. Example: 4 followers, player at 0.6 and AIs at 0.7, 0.5 and 0.3
        // gives 4 - 2 = 2. An AI at exactly the player's percent still counts as ahead.
        oldRank = playerRank;
        playerRank = followers.Length;

        for (int i = 1; i < followers.Length; i++)
            if (followers[0].result.percent > followers[i].result.percent)
                playerRank--;

        // Rich text: the place number is drawn at size 70 inside the label.
        liveRankingText.text = "第 <size=70>" + playerRank + "</size> 名";

        if (oldRank != playerRank)
            liveRankingText.transform.DOScale(1.5f, 0.1f).OnComplete(() =>
            {
                liveRankingText.transform.DOScale(1f, 0.15f);
            });

        // The progress bar shows only the player's own spline percent.
        progressionSlider.value = (float)followers[0].result.percent;
        NpcAndPlayerRank();
    }
    /// <summary>
    /// 根据完成度排行
    /// </summary>
    private void NpcAndPlayerRank()
    {
        // Rebuilds the rows from scratch on each call. Row 0 is the player, and follower i (i ≥ 1)
        // takes NpcNameList[i-1], so that list needs at least followers.Length - 1 names.
        NPCAndPlayerRankList.Clear();
        for (int i = 0; i < followers.Length; i++)
        {
            if (i == 0)
            {
                NPCAndPlayerRankList.Add(new PlayerInfo() { PlayerName = NameCreater.GetPlayerName(), PlayerPercent = followers[0].result.percent, PlayerTypeEnum = EnumPlayerType.Player, PlayerTransform = followers[0].character });
            }
            else
            {
                NPCAndPlayerRankList.Add(new PlayerInfo() { PlayerName = AIManager.Instance.NpcNameList[i-1], PlayerPercent = followers[i].result.percent, PlayerTypeEnum = EnumPlayerType.NPC, PlayerTransform = followers[i].character });
            }
        }

        // OrderByDescending is a stable sort, so rows with equal percent keep their insertion
        // order, and the player, inserted first, stays ahead of an NPC with the same percent.
        var sortArray = NPCAndPlayerRankList.OrderByDescending(p => p.PlayerPercent).ToArray();
        NPCAndPlayerRankList.Clear();
        NPCAndPlayerRankList = sortArray.ToList();
        // Each NPC gets its 1-based place in the sorted list through AiLogic.SetRank; the player's
        // row is skipped.
        for (int i = 0; i < NPCAndPlayerRankList.Count; i++)
        {
            if (NPCAndPlayerRankList[i].PlayerTypeEnum == EnumPlayerType.NPC)
            {
                NPCAndPlayerRankList[i].PlayerTransform.transform.GetComponent<AiLogic>().SetRank(i + 1);
            }
        }
    }
    /// <summary>
    /// Set canvases sequence in the menu state.
    /// </summary>
    public void SetMenu()
    {
        // Lets GuideCompos start counting idle time for its start hint; SetGame turns this off
        // again.
        GuideCompos._instance.CanShow = true;
        ((MainPanel)UIMng.GetPanel(PanelType.MainPanel)).UpdateLevelTxt();
        Time.timeScale = 1;
        TJADHelp.RemoveBanner();
        levelText.text = MapManager.Instance.CurShowLevel.ToString();
        MapManager.Instance.FreshMapMaterial();

        istart = false;
        // Each round starts with a full set of revives.
        ReveiveCount = SUMREVIVECOUNT;
        CameraCtrl.Instance.InitMenu();
        MyUtils.HideAllCGs(canvases);

        gameState = GameState.MENU;
        playerController.Reset();
        aiManager.Reset();

        playerController.IsStart = false;

        istart = true;
        OfflineCanShow = true;
        progressionSlider.value = (float)followers[0].result.percent;
        // Counts every SetMenu call, including the one from Start. From the third call on, every
        // call enables the comment panel, because the counter is not reset here.
        DailyTurn++;
        if (DailyTurn > 2)
        {
            Debug.Log("好评引导");
            MrAdManager.Instance.EnableCommentPanel();
        }
    }

    /// <summary>
    /// Set canvases sequence in the game state.
    /// </summary>
    public void SetGame()
    {
        // Stops the menu idle hint. The banner is removed on the "haoyou" channel and shown at the
        // bottom on every other channel.
        GuideCompos._instance.CanShow = false;
        IsChangeSkin = false;
        istart = false;
        OfflineCanShow = false;
        if (TJApp.channel == "haoyou")
        {
            TJADHelp.RemoveBanner();
        }
        else
        {
            TJADHelp.ShowDownBanner();
        }
        GameCamera.gameObject.SetActive(true);
        CameraCtrl.Instance.WaitForRun();
        Debug.Log("SetGame");

        // Only the GAME canvas stays visible.
        MyUtils.HideAllCGs(canvases);
        MyUtils.EnableCG(GAME);

        gameState = GameState.GAME;

        // The kill count and its label restart at zero each round.
        KillNum = 0;
        KillScoreText.text = "0";
        playerController.Reset();
        playerController.IsStart = false;
        // Started by name, so StopCoroutine("TimerCoroutine") can stop it. The player stays
        // unstarted until the countdown ends.
        StartCoroutine("TimerCoroutine");

        istart = true;

        TGAnalyzeEventHelp.AnalyzeEvent("start", null);
        Creat._instance.CreatProps();
        TGAnalyzeEventHelp.AnalyzeLevelStart("level" + MapManager.Instance.CurShowLevel);
        TGAnalyzeEventHelp.AnalyzeEvent("GameStart");
    }

    /// <summary>
    /// Timer coroutine for game is ready.
    /// </summary>
    /// <returns></returns>
    IEnumerator TimerCoroutine()
    {
        // Shows 3, 2, 1 and then the start word: 0.75 s on 3, 0.8 s on each of 2 and 1, and 0.5 s
        // on the last, about 2.85 s in all. Each new label pops from 0.5 to 1.1 scale with
        // OutBack. The waits use scaled time.
        timerText.transform.parent.gameObject.SetActive(true);
        int timer = 3;
        timerText.text = timer.ToString();
        yield return new WaitForSeconds(0.75f);
        for (int i = 0; i < 2; i++)
        {
            timerText.text = (--timer).ToString();
            timerText.transform.localScale = Vector3.one * 0.5f;
            timerText.transform.DOScale(1.1f, 0.5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.8f);
        }
        timerText.transform.localScale = Vector3.one * 0.5f;
        timerText.transform.DOScale(1.1f, 0.5f).SetEase(Ease.OutBack);
        timerText.text = "开始";
        yield return new WaitForSeconds(0.5f);
        timerText.transform.parent.gameObject.SetActive(false);

        // Camera, player and AIs start together only here, and CanBuffStart is read at this moment
        // and passed to Go.
        CameraCtrl.Instance.StartRun();

        playerController.Go(CanBuffStart);
        playerController.IsStart = true;
        aiManager.ReleaseAIs();
    }
    IEnumerator WaitForShowGetBtn()
    {
        // The next-level button stays hidden for the first second of the finish screen.
        NextLevelButton.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        NextLevelButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Set canvases sequence in the level complete state.
    /// </summary>
    public void SetLevelComplete()
    {
        MyUtils.HideAllCGs(canvases);
        MyUtils.EnableCG(LEVELCOMPLETE);
        // Mirrors nextLevelButtonFuc: below first place it shows 1 plain or 3 with the ad, and in
        // first place 2 or 6.
        if (playerRank > 1)
        {
            DiamondRwSingle.text = "X1";
            DiamondRw.text = "X3";
        }
        else
        {
            DiamondRwSingle.text = "X2";
            DiamondRw.text = "X6";
        }
        StartCoroutine(WaitForShowGetBtn());
        gameState = GameState.LEVELCOMPLETE;

        UIRank.Instance.RefreshRankItem();

        StartCoroutine(LevelSliderAdd());

        TGAnalyzeEventHelp.AnalyzeLevelFinish("level" + MapManager.Instance.CurShowLevel);
        TGAnalyzeEventHelp.AnalyzeEvent("GameComplete");

        // The triple-reward ad button appears only when ads may be shown.
        ADThreeGet.gameObject.SetActive(TJCfgHelp.TJCfgCanShowAD());
        // Uses the last ordering from NpcAndPlayerRank. It sends "first" when the player leads and
        // "numberN" with the player's 1-based place. FillTurn counts the round only when a list
        // exists.
        if (NPCAndPlayerRankList != null && (NPCAndPlayerRankList.Count > 0))
        {
            if (NPCAndPlayerRankList[0].PlayerTypeEnum == EnumPlayerType.Player)
            {
                TGAnalyzeEventHelp.AnalyzeEvent("first");
            }
            for (int i = 0; i < NPCAndPlayerRankList.Count; i++)
            {
                if (NPCAndPlayerRankList[i].PlayerTypeEnum == EnumPlayerType.Player)
                {
                    TGAnalyzeEventHelp.AnalyzeEvent("number" + (i + 1));
                }
            }
            FillTurn++;
        }
    }
    IEnumerator LevelSliderAdd()
    {
        // Map images cycle every 4 levels over 3 sprites. For example, curLevel 5 gives 5/4 = 1,
        // so MapShow[1] now and MapShow[2] next. MapShow needs at least 3 entries.
        NormalMap.sprite = MapShow[MapManager.Instance.curLevel / 4 % 3];
        NextMap.sprite = MapShow[(MapManager.Instance.curLevel / 4 + 1) % 3];
        // Every fourth shown level fills the last quarter from 0.75 to 1 and tints the next-map
        // background green. Other levels fill from (CurShowLevel-1)%4 quarters to CurShowLevel%4
        // quarters; level 6, for example, fills from 0.25 to 0.5.
        if (MapManager.Instance.CurShowLevel % 4 == 0)
        {
            LevelSlider.value = 0.75f;
            while (LevelSlider.value < 1)
            {
                yield return new WaitForSeconds(0.025f);
                // Adds the frame's deltaTime once per 0.025 s wait, so the fill speed follows the
                // frame time; the Slider clamps its value to its range.
                LevelSlider.value += Time.deltaTime;

            }
            NextmapBg.color = new Color(177 / 255f, 255 / 255f, 73 / 255f, 1);
        }
        else
        {
            LevelSlider.value = ((MapManager.Instance.CurShowLevel - 1) % 4) / 4f;
            while (LevelSlider.value < (MapManager.Instance.CurShowLevel % 4) / 4f)
            {

                yield return new WaitForSeconds(0.025f);
                LevelSlider.value += Time.deltaTime;
            }
            NextmapBg.color = new Color(1, 1, 1, 1);
        }
    }
    /// <summary>
    /// Set canvases in the game revive state.
    /// </summary>
    public void SetGameRevive()
    {
        // Enters the revive state with TimeCount at 9 and hands the player's progress to the
        // revive screen, whose answer comes back through ReviveCallBack.
        Debug.Log("game revive");
        TimeCount = 9;
        gameState = GameState.GAMEREVIVE;

        MyUtils.HideAllCGs(canvases);
        MyUtils.EnableCG(GAMEREVIVE);
        UIGameRevive.Instance.Init(followers[0].result.percent);

        TGAnalyzeEventHelp.AnalyzeEvent("revivecome");
    }

    /// <summary>
    /// 复活按钮回调
    /// </summary>
    /// <param name="success"></param>
    public void ReviveCallBack(bool success)
    {
        Debug.Log("复活");
        // On success, play resumes in FLY control mode and the player is re-attached to the road
        // before a revive is spent. A refusal ends the round through SetGameover.
        if (success)
        {
            gameState = GameState.GAME;
            playerController.SetPlayerControlMode(PlayerController.CONTROLMODE.FLY);
            MyUtils.HideAllCGs(canvases);
            MyUtils.EnableCG(GAME);
            SetRevivePlayerAndNPCPosition();
            Instance.ReveiveCount--;

            TGAnalyzeEventHelp.AnalyzeEvent("revive");
        }
        else
        {
            SetGameover();
        }
    }

    /// <summary>
    /// 复活失败或不复活，则触发该方法
    /// </summary>
    public void SetGameover()
    {
        // Every game over counts as a finished round.
        FillTurn++;
        istart = false;
        Debug.Log("game over");

        MyUtils.HideAllCGs(canvases);
        MyUtils.EnableCG(GAMEOVER);
        gameState = GameState.GAMEOVER;
        ((ResultPanel)UIMng.GetPanel(PanelType.ResultPanel)).ChallengeFail();
        StartCoroutine(DelayShowNormal());

        TGAnalyzeEventHelp.AnalyzeLevelFail("level" + MapManager.Instance.CurShowLevel);
        TGAnalyzeEventHelp.AnalyzeEvent("GameoFail");
    }
    /// <summary>
    /// Static, so it counts failures across the whole session and not per controller.
    /// </summary>
    static int DelayShowNormalCount = 0;
    IEnumerator DelayShowNormal()
    {
        // Waits one real-time second, unaffected by timeScale, then counts the failure. Once the
        // count reaches the integer in the config field failgame, it may call TJADHelp.ShowNormal.
        // With a threshold of 2: "haoyou" shows on counts 2, 4, 6 and never resets; the next
        // listed channel shows on even counts and resets to 0, so every second failure; all others
        // show and reset each time the threshold is hit.
        yield return new WaitForSecondsRealtime(1);
        DelayShowNormalCount++;

        if (DelayShowNormalCount >= (int.Parse(GameData.Instance.waterParkMessage.failgame)))
        {
            if (TJApp.channel == "haoyou")
            {
                if (DelayShowNormalCount % 2 == 0)
                {
                    TJADHelp.ShowNormal();
                }
            }
            else if (TJApp.channel == "4399")
            {
                if (DelayShowNormalCount % 2 == 0)
                {
                    DelayShowNormalCount = 0;
                    TJADHelp.ShowNormal();
                }
            }
            else
            {
                DelayShowNormalCount = 0;
                TJADHelp.ShowNormal();
            }
        }
    }
    //是否可以复活
    public int ReveiveCount = 1;
    //是否满足飞行中能够立刻启动
    public bool CanBuffStart = false;
    static int InsetCoount = 0;
    public int isFinishint;
}

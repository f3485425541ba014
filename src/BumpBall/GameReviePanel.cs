/*
 * Shows the revive offer after a failed level. OnEnable pops the panel in, resets a countdown to 9
 * and subscribes to coin changes. FixedUpdate lowers the countdown and reveals the restart button
 * once it reaches 6; Update restarts from the start panel when it hits 0. The buttons either
 * restart at once, revive for 50 coins or revive through a rewarded ad, and every revive goes
 * through GameRevive, which flags the game as reviving for 2.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
namespace BumpBall
{
    /// <summary>
    /// 游戏复活Panel
    /// </summary>
    public class GameReviePanel : SceneCtrl
    {
        private Button ReviveBtn;              // 复活按钮
        private Button RestartBtn;             // 重新开始按钮
        private Button CoinReviveBtn;          // 金币复活按钮

        private Text LevelText;                // 关卡等级
        private Text CountdownText;            // 倒计时文本
        private Text GoldCoinText;             // 金币文本

        private int  TimeCount = 9;            // 倒计时
        private void Awake()
        {
            this.ReviveBtn      = Extensions.FindChild<Button>(base.gameObject,"ReviveBtn");
            this.RestartBtn     = Extensions.FindChild<Button>(base.gameObject, "RestartBtn");
            this.CoinReviveBtn  = Extensions.FindChild<Button>(base.gameObject, "CoinReviveBtn");
            this.LevelText      = Extensions.FindChild<Text>(base.gameObject, "LevelText");
            this.CountdownText  = Extensions.FindChild<Text>(base.gameObject, "CountdownText");
            this.GoldCoinText   = Extensions.FindChild<Text>(base.gameObject, "GoldCoinText");
        }
        private void RefreshGoldCoin()
        {
            this.GoldCoinText.text = GameDataManage.GoldCoin.ToString();
        }
        private void Start()
        {
            BindButton(RestartBtn, delegate
            {
                this.transform.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(delegate
                {
                    GameManager.RestartGame();
                    PanelManager.mInstance.OpenPanel(PanelManager.mSceneNameEnum.StartPanel);

                });
            });

            BindButton(CoinReviveBtn, delegate
            {
                // Coins are checked before the revive and deducted after it. With 49 coins only
                // the toast appears; with 50 the player revives and is left with 0.
                if (GameDataManage.GoldCoin >= 50)
                {
                    this.GameRevive();
                    GameDataManage.GoldCoin -= 50;
                }
                else
                {
                    TJApp.ShowToast("金币不足");
                }
            });

            BindButton(ReviveBtn, delegate
            {
                // iOS does nothing here. Android revives only from the ad SDK's 发放奖励 callback and
                // shows a toast on 没有广告. Every other platform, such as the editor, revives
                // straight away.
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        break;
                    case RuntimePlatform.Android:
                        AnalyzeEventHelp.AnalyzeEvent("ReviveReward");
                        TJAds.Param param = new TJAds.Param() { };
                        param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () => { GameRevive(); });
                        param.cbi.Add(VELMENEX.DevKit.EventType.没有广告, () => 
                        {
                            TJApp.ShowToast("暂无广告，请稍后尝试");
                        });
                        param.extraAd = false;
                        TJAds.ShowReward(param);
                        break;
                    default:
                        this.GameRevive();
                        break;
                }

            });
        }
        private void OnEnable()
        {
            // The ad revive button is visible only when TJCfgHelp.TJCfgCanShowAD() returns true.
            this.ReviveBtn.gameObject.SetActive(TJCfgHelp.TJCfgCanShowAD());
            // Snapping the scale to zero first makes every opening replay the 0.2 s grow;
            // SetUpdate(true) lets the DOTween tween ignore Time.timeScale.
            this.transform.DOScale(Vector3.zero, 0);
            this.transform.DOScale(Vector3.one , 0.2f).SetUpdate(true).OnStart(delegate 
            {

            }).SetEase(Ease.OutBack);
            this.LevelText.text = string.Format("第 {0} 关",GameManager.GetCurLevel() + 1);
            this.RestartBtn.gameObject.SetActive(false);

            this.TimeCount = 9;
            this.CountdownText.text = this.TimeCount.ToString();

            this.RefreshGoldCoin();
            // The handler is added here and removed in OnDisable, so reopening the panel never
            // stacks duplicate RefreshGoldCoin handlers.
            GameManager.GoldCoinEvent += RefreshGoldCoin;

            Debug.Log("当前场游戏失败场景名：" + SceneManager.GetActiveScene().name);
            AnalyzeEventHelp.AnalyzeFailLevel("Level" + (GameManager.GetCurLevel() + 1).ToString());
        }
        private void OnDisable()
        {
            GameManager.GoldCoinEvent -= RefreshGoldCoin;
        }
        private void Update()
        {
            // On timeout the counter is set back to 9 before restarting, so later frames do not
            // trigger the restart again.
            if (TimeCount <= 0)
            {
                TimeCount = 9;
                GameManager.RestartGame();       // 重新开始
                PanelManager.mInstance.OpenPanel(PanelManager.mSceneNameEnum.StartPanel);
            }
        }
        /// <summary>
        /// 游戏复活
        /// </summary>
        private void GameRevive()
        {
            GameManager.mCanGameRevive = false;                                             // 设置标志为 不可复活
            GameManager.gm.boolGameReviving = true;                                         // 正在播放复活动画
            PanelManager.mInstance.OpenPanel(PanelManager.mSceneNameEnum.GamePanel);        // 打开游戏界面
            // The null-conditional call lets the revive proceed even when nothing listens to
            // GameReviveEvent.
            GameManager.GameReviveEvent?.Invoke();                                          // 游戏复活事件
            // After 2.5 s this clears the reviving flag set above and hides the revive effect.
            TimerManager.AddDelayTimer("ReviveEvent", 2.5f, delegate (object[] arg )
            {
                GameManager.gm.boolGameReviving = false;
                Movement.mInstance.HideReviveEffect();
            });
        }
        private int fixedStepCount = 0;
        private void FixedUpdate()
        {
            fixedStepCount++;
            // The countdown ticks once every 51 physics steps. At Unity's default 0.02 s fixed
            // step that is about one second, so counting from 9 to 0 takes roughly nine seconds.
            if (fixedStepCount > 50)
            {
                fixedStepCount = 0;
                if (TimeCount > 0)
                {
                    TimeCount--;
                    this.CountdownText.text = TimeCount.ToString();
                }
            }

            // Checked on every step, so the restart button appears once the count reaches 6 (the
            // third tick) and stays visible until OnEnable hides it again.
            if (TimeCount <= 6)
            {
                this.RestartBtn.gameObject.SetActive(true);
            }
        }
    }
}

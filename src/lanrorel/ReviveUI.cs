/*
 * Drives a revive panel shared by the lanrorel, lormelix, cqpz and stackball modes. Open resets
 * the countdown, pops the buttons in with staggered tweens, and enables the coin option only at 10
 * or more coins. FixedUpdate drains tempTime and calls Cancle when it runs out. CoinContinue,
 * ADContinue and Cancle each end in Close, whose callback resumes or ends the game for the current
 * mode. Two shared flags tie these paths together: closing makes the three choice handlers return
 * early once a close has started, and hasClickAD pauses the countdown while a choice is pending.
 */
using BallProject;
using BumpBall;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace lanrorel
{
    public class ReviveUI : MonoBehaviour
    {
        /// <summary>
        /// Length of the countdown. tempTime starts at this value and image.fillAmount is tempTime
        /// divided by it, so it must be non-zero.
        /// </summary>
        public float reviveTime;
        /// <summary>
        /// Scales the drain, so tempTime drops by reviveSpeed times 0.02 on each fixed step.
        /// </summary>
        public float reviveSpeed;
        public float tempTime;
        public Image image;
        public Animator animator;
        public BallMove ballMove;
        public GameObject cancleRevive;
        public GameObject zuanshiEnough;
        public GameObject zuanshiNoenough;
        public Button zuanshiBtn;

        public Transform[] aniTrans;

        public GameObject adRevive;

        /// <summary>
        /// Set when a close animation starts and cleared in Open. It keeps Close and the choice
        /// handlers from running twice.
        /// </summary>
        bool closing = false;
        public bool hasClickAD = false;
        /// <summary>
        /// Set only by the ad callback that closes the panel, so the ad's close callback can tell a
        /// granted revive from an abandoned ad.
        /// </summary>
        public bool chenggongfuhuo = false;

        public void Open()
        {
            hasClickAD = true;
            chenggongfuhuo = false;
            adRevive.SetActive(JZGameCtrl.ins.CheckCanShowVedio());
            for (int i = 0; i < aniTrans.Length; i++)
            {
                aniTrans[i].localScale = Vector3.zero;
                // Staggered pop-in: with three entries the scales start after 0.2, 0.3 and 0.4
                // seconds, and each lasts 0.2 seconds.
                aniTrans[i].DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f + 0.1f * i);
            }
            closing = false;
            gameObject.SetActive(true);
            tempTime = reviveTime;
            animator.speed = 2;
            cancleRevive.SetActive(false);

            // In lormelix the player is held with isMoving true and isStart false, the reverse of
            // what the continue paths set.
            if (JZGameCtrl.ins.currentGameMode == GameMode.lormelix)
            {
                lormelix.GameController.ins.playerController.isMoving = true;
                lormelix.GameController.ins.playerController.isStart = false;
            }

            // The coin revive costs 10 coins. The button and the matching hint are chosen from the
            // balance at the moment the panel opens.
            zuanshiBtn.interactable = JZGameCtrl.Coin >= 10;
            zuanshiEnough.SetActive(JZGameCtrl.Coin >= 10);
            zuanshiNoenough.SetActive(JZGameCtrl.Coin < 10);

            hasClickAD = false;
        }

        public void Close(Action action = null)
        {
            if (closing) return;
            closing = true;
            // Counts finished shrink tweens, so only the last completion hides the panel, clears
            // needRevive and runs the action. With an empty aniTrans no tween completes, so none
            // of that happens.
            int index = 0;
            for (int i = 0; i < aniTrans.Length; i++)
            {
                aniTrans[i].DOScale(Vector3.zero, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f * i).OnComplete(() =>
                {
                    if (++index == aniTrans.Length)
                    {
                        gameObject.SetActive(false);
                        // Clearing needRevive also stops the lanrorel countdown in FixedUpdate.
                        ballMove.needRevive = false;
                        action?.Invoke();
                    }
                });
            }
        }

        void Update()
        {

        }

        /// <summary>
        /// In lanrorel the countdown only runs while the ball needs a revive. In other modes it runs
        /// whenever the panel is active. It is paused while a coin or ad choice is pending.
        /// </summary>
        private void FixedUpdate()
        {
            if ((ballMove.needRevive && JZGameCtrl.ins.currentGameMode == GameMode.lanrorel) || JZGameCtrl.ins.currentGameMode != GameMode.lanrorel)
            {
                if (!hasClickAD)
                {
                    // Each fixed step counts as 0.02 scaled by reviveSpeed. With reviveTime 5 and
                    // reviveSpeed 1, the bar is half full after 125 steps and empty after 250.
                    tempTime -= reviveSpeed * 0.02f;
                    if (tempTime >= 0)
                    {
                        image.fillAmount = tempTime / reviveTime;
                    }
                    else
                    {
                        // Once tempTime is negative this runs on every step, but after the first
                        // call closing is set and Cancle returns at once.
                        Cancle();
                    }
                    // The cancel button appears once tempTime drops below 3. With a reviveTime
                    // under 3 it shows on the first step.
                    if (tempTime < 3)
                    {
                        cancleRevive.SetActive(true);
                    }
                }
            }
        }

        public void CoinContinue()
        {
            if (closing) return;

            hasClickAD = true;

            // The balance is reduced before the close animation. The revive itself is applied in
            // the Close callback after the last button has shrunk.
            JZGameCtrl.Coin -= 10;

            SoundControl.Instance.PlaySound("ButtonClick");
            Close(() =>
            {
                if (JZGameCtrl.ins.currentGameMode == GameMode.lanrorel)
                {
                    ballMove.Continue();
                }
                else if (JZGameCtrl.ins.currentGameMode == GameMode.lormelix)
                {
                    lormelix.UISingleton<lormelix.Game>.instance.hasRevive = true;
                    lormelix.UISingleton<lormelix.Game>.instance.timeSlider.DOKill();
                    // A coin revive in lormelix restarts the time slider at one third and runs it
                    // down to 0 over 5 seconds. An ad revive starts it full and runs it down over
                    // 10 seconds.
                    lormelix.UISingleton<lormelix.Game>.instance.timeSlider.value = 0.33333333f;
                    lormelix.UISingleton<lormelix.Game>.instance.timeSlider.DOValue(0, 5);
                    lormelix.GameController.ins.playerController.isMoving = false;
                    lormelix.GameController.ins.playerController.isStart = true;
                }
                else if (JZGameCtrl.ins.currentGameMode == GameMode.cqpz)
                {
                    GameManager.mCanGameRevive = false;
                    GameManager.gm.boolGameReviving = true;
                    PanelManager.mInstance.OpenPanel(PanelManager.mSceneNameEnum.GamePanel);
                    GameManager.GameReviveEvent?.Invoke();

                    // boolGameReviving stays set for 2.5 seconds through the named delay timer,
                    // then the revive effect is hidden.
                    TimerManager.AddDelayTimer("ReviveEvent", 2.5f, (e) =>
                    {
                        GameManager.gm.boolGameReviving = false;
                        Movement.mInstance.HideReviveEffect();
                    });
                }
                else if (JZGameCtrl.ins.currentGameMode == GameMode.stackball)
                {
                    BallProject.GameController.instance.ReviveAdsButton();
                }
            });
        }

        public void ADContinue()
        {
            if (closing) return;

            hasClickAD = true;

            // The cancel option is shown at once, so the player can still leave if the ad does not
            // finish.
            cancleRevive.SetActive(true);

            //保存复活时候的数据--广告
            TJGsa.Event(new TJGsa.Param { id = "n_ads2relive" });

            var param = new TJAds.Param();
            // This callback grants the revive. It marks it as earned and runs the same per-mode
            // continue as CoinContinue, except for the longer lormelix slider.
            param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
            {
                chenggongfuhuo = true;
                SoundControl.Instance.PlaySound("ButtonClick");
                Close(() =>
                {
                    if (JZGameCtrl.ins.currentGameMode == GameMode.lanrorel)
                    {
                        ballMove.Continue();
                    }
                    else if (JZGameCtrl.ins.currentGameMode == GameMode.lormelix)
                    {
                        lormelix.UISingleton<lormelix.Game>.instance.hasRevive = true;
                        lormelix.UISingleton<lormelix.Game>.instance.timeSlider.DOKill();
                        lormelix.UISingleton<lormelix.Game>.instance.timeSlider.value = 1f;
                        lormelix.UISingleton<lormelix.Game>.instance.timeSlider.DOValue(0, 10);
                        lormelix.GameController.ins.playerController.isMoving = false;
                        lormelix.GameController.ins.playerController.isStart = true;
                    }
                    else if (JZGameCtrl.ins.currentGameMode == GameMode.cqpz)
                    {
                        GameManager.mCanGameRevive = false;
                        GameManager.gm.boolGameReviving = true;
                        PanelManager.mInstance.OpenPanel(PanelManager.mSceneNameEnum.GamePanel);
                        GameManager.GameReviveEvent?.Invoke();

                        TimerManager.AddDelayTimer("ReviveEvent", 2.5f, (e) =>
                        {
                            GameManager.gm.boolGameReviving = false;
                            Movement.mInstance.HideReviveEffect();
                        });
                    }
                    else if (JZGameCtrl.ins.currentGameMode == GameMode.stackball)
                    {
                        BallProject.GameController.instance.ReviveAdsButton();
                    }
                });
            });
            param.extraAd = false;
            // When the ad gives no reward or none is available, hasClickAD is cleared so the
            // countdown resumes where it paused.
            param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () =>
            {
                hasClickAD = false;
                Debug.Log("没有广告");
            });
            param.cbi.Add(VELMENEX.DevKit.EventType.关闭, () =>
            {
                // If the reward was granted, hasClickAD stays set when the ad closes, which keeps
                // the countdown paused while the panel shrinks.
                if (!chenggongfuhuo)
                {
                    hasClickAD = false;
                }
            });
            param.cbi.Add(VELMENEX.DevKit.EventType.没有广告, () =>
            {
                hasClickAD = false;
                Debug.Log("没有广告");
            });

            TJAds.ShowReward(param);
        }

        /// <summary>
        /// Runs from the button or when the countdown runs out. In lanrorel the ball is continued
        /// before GameOver. Other modes end through JZGameCtrl.
        /// </summary>
        public void Cancle()
        {
            if (closing) return;

            SoundControl.Instance.PlaySound("ButtonClick");
            Close(() =>
            {
                if (JZGameCtrl.ins.currentGameMode == GameMode.lanrorel)
                {
                    ballMove.Continue();
                    ballMove.GameOver();
                }
                else if (JZGameCtrl.ins.currentGameMode == GameMode.lormelix)
                {
                    // lormelix closes its game UI before the shared game-over, while cqpz and
                    // stackball need only the shared game-over.
                    lormelix.UIManager.instance.Close<lormelix.Game>();
                    JZGameCtrl.ins.GameOver();
                }
                else if (JZGameCtrl.ins.currentGameMode == GameMode.cqpz)
                {
                    JZGameCtrl.ins.GameOver();
                }
                else if (JZGameCtrl.ins.currentGameMode == GameMode.stackball)
                {
                    JZGameCtrl.ins.GameOver();
                }
            });
        }
    }
}

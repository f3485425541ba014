/*
 * Asks the player to rate the game and pays a one-time 10-coin reward. Two PlayerPrefs flags
 * record whether the player confirmed (HasCommit) and whether the coins were paid (HasGetReward).
 * Confirming rates the app, pays through GetRewardRightNow if nothing was paid yet, and sets
 * HasCommit. Awake pays any reward still owed to a player who confirmed earlier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
namespace BumpBall
{
    /// <summary>
    /// 评价界面
    /// </summary>
    public class RatePanel : SceneCtrl
    {
        private Button CancelBtn;                // 取消按钮
        private Button ConfirmBtn;               // 确定按钮
        private void Awake()
        {
            this.CancelBtn  = Extensions.FindChild<Button>(base.gameObject, "CancelBtn");
            this.ConfirmBtn = Extensions.FindChild<Button>(base.gameObject, "ConfirmBtn");

            // Catch-up payout that runs once per panel instance; setting HasGetReward afterwards
            // stops it from paying again on later loads.
            if (HasCommit == true && HasGetReward == false)
            {
                GameDataManage.GoldCoin += 10;
                TJApp.ShowToast("恭喜您获得了评价奖励");
                HasGetReward = true;
            }
        }
        /// <summary>
        /// Stored as int 1 or 0 under the key HasCommit; a missing key reads as false.
        /// </summary>
        public static bool HasCommit
        {
            get
            {
                return PlayerPrefs.GetInt("HasCommit", 0) == 1;
            }
            set
            {
                if (value == true)
                {
                    PlayerPrefs.SetInt("HasCommit", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("HasCommit", 0);
                }

            }
        }
        /// <summary>
        /// Uses the same 1/0 encoding as HasCommit; once true, neither Awake nor the confirm button
        /// pays the 10 coins again.
        /// </summary>
        public static bool HasGetReward
        {
            get
            {
                return PlayerPrefs.GetInt("HasGetReward", 0) == 1;
            }
            set
            {
                if (value == true)
                {
                    PlayerPrefs.SetInt("HasGetReward", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("HasGetReward", 0);
                }

            }
        }


        private void Start()
        {
            BindButton(CancelBtn, delegate
            {
                PanelManager.mInstance.OpenPanel(PanelManager.mSceneNameEnum.StartPanel);

            });

            BindButton(ConfirmBtn, delegate
            {
                Debug.Log("立即评论");
                // Confirming pays 10 coins at once, unless the reward was already given, and marks
                // it as given. The check in Awake therefore does not pay a second time.
                RateApp.RateGame();
                if (HasGetReward == false)
                {
                    this.GetRewardRightNow();
                }
                HasCommit = true;
                PanelManager.mInstance.OpenPanel(PanelManager.mSceneNameEnum.StartPanel);
                AnalyzeEventHelp.AnalyzeEvent("RatePanel");

            });
        }
        /// <summary>
        /// Pays without any check of its own, so callers must test HasGetReward first, as the
        /// confirm handler does.
        /// </summary>
        public void GetRewardRightNow()
        {
            Debug.Log("获得到奖励");
            GameDataManage.GoldCoin += 10;
            TJApp.ShowToast("五星好评即可获得奖励");
            HasGetReward = true;
        }
        public IEnumerator GetReward()
        {
            yield return new WaitForSeconds( 30f);
            Debug.Log("获得到奖励");
            GameDataManage.GoldCoin += 10;
            TJApp.ShowToast("恭喜您获得了评价奖励");
            HasGetReward = true;
        }

        private void Update()
        {

        }
    }
}

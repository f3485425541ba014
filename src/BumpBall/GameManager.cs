/*
 * Holds BumpBall's level index and run state. The level is saved 0-based under CurLevel, and
 * RestartGame turns it into a 1-based number that LevelGenerator builds or that names a scene to
 * load. RestGame resets the run flags. Progress is measured along z between the player's start and
 * FinishObj, which RefreshLevelSumLength must record first. Static actions carry coin and revive
 * events to their listeners.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BumpBall
{
    /// <summary>
    /// 游戏管理：关卡、游戏状态与事件
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager gm;
        public static bool mCanGameRevive = true;          // 本局还能复活
        public static Action GoldCoinEvent;                // 金币改变事件
        public static Action GameReviveEvent;              // 游戏复活事件
        public static bool IsAutoGeneratorLevels = true;   // 关卡由 LevelGenerator 按关卡文本生成

        public GameObject FinishObj;                       // 终点
        public bool boolGameStart;                         // 游戏已开始
        public bool boolGameReviving;                      // 正在播放复活动画

        private float levelSumLength;                      // 玩家起点到终点的距离
        private float playerStartZ;                        // 玩家起点

        private void Awake()
        {
            gm = this;
        }

        /// <summary>
        /// 当前关卡（从 0 开始）
        /// </summary>
        public static int GetCurLevel()
        {
            return PlayerPrefs.GetInt("CurLevel", 0);
        }

        /// <summary>
        /// 重置所有关卡
        /// </summary>
        public static void RestAllLevel()
        {
            PlayerPrefs.SetInt("CurLevel", 0);
        }

        /// <summary>
        /// 重新生成当前关卡
        /// </summary>
        public static void RestartGame()
        {
            if (IsAutoGeneratorLevels == true)
            {
                // CurLevel 0 builds level 1; with generation off, scene Level1 is loaded instead.
                LevelGenerator.mInstance.CreateLevel(GetCurLevel() + 1);
            }
            else
            {
                SceneManager.LoadScene("Level" + (GetCurLevel() + 1).ToString());
            }
        }

        /// <summary>
        /// 进入下一关（最多到最大关卡）并生成
        /// </summary>
        public void NextLevelsButton()
        {
            // The index is capped at MaxLevel, so once it gets there the saved index stays put and
            // the last level is rebuilt.
            PlayerPrefs.SetInt("CurLevel", Mathf.Min(GetCurLevel() + 1, GameDataManage.MaxLevel));
            RestartGame();
        }

        /// <summary>
        /// 显示新关卡的开始界面
        /// </summary>
        public void SetNectLevel()
        {
            PanelManager.mInstance.OpenPanel(PanelManager.mSceneNameEnum.StartPanel);
        }

        public void ShowDownBannerAd()
        {
            if (TJCfgHelp.TJCfgCanShowAD())
            {
                TJAds.ShowBanner();
            }
        }

        /// <summary>
        /// 关卡进度 0~1：玩家从起点向终点走过的比例
        /// </summary>
        public float GetLevelProgress()
        {
            // For example, a start z of 0, a finish z of 50 and a player at z 20 give 0.4; behind
            // the start gives 0, and past the finish gives 1.
            return Mathf.Clamp01((Movement.mInstance.transform.position.z - playerStartZ) / levelSumLength);
        }

        /// <summary>
        /// 记下玩家起点到终点的距离（玩家已复位，终点已放好）
        /// </summary>
        public void RefreshLevelSumLength()
        {
            // The player must already be back at its start and the finish placed, or the recorded
            // distance is wrong.
            playerStartZ = Movement.mInstance.transform.position.z;
            levelSumLength = FinishObj.transform.position.z - playerStartZ;
        }

        /// <summary>
        /// 新关卡的状态
        /// </summary>
        public void RestGame()
        {
            boolGameStart = false;
            boolGameReviving = false;
            // Each new level allows a revive again.
            mCanGameRevive = true;
        }

        /// <summary>
        /// 皮肤商店展示玩家时隐藏关卡
        /// </summary>
        public void EnterSkinShopEventExecute()
        {
            // Hides the whole generated level while the shop shows the player.
            LevelGenerator.mInstance.gameObject.SetActive(false);
        }

        public void ExitSkinShopEventExecute()
        {
            LevelGenerator.mInstance.gameObject.SetActive(true);
        }
    }
}

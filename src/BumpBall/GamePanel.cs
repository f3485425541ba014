/*
 * Drives the in-game HUD. Awake looks up the progress fill image and three text labels by child
 * name. OnEnable writes the 1-based current and next level numbers and logs a level-start
 * analytics event. Update then reads level progress from GameManager and the coin count from
 * GameDataManage on every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

namespace BumpBall
{
    /// <summary>
    /// 游戏进行界面
    /// </summary>
    public class GamePanel : SceneCtrl
    {
        private Image ProgressImage;               // 关卡进度图片
        private Text CurrentLevelTxet;             // 当前关卡
        private Text NextLevelTxet;                // 下一关卡
        private Text GamePanelCoinText;            // 金币文本
        private void Awake()
        {
            this.ProgressImage      = Extensions.FindChild<Image>(base.gameObject, "GamePanelFill");
            this.CurrentLevelTxet   = Extensions.FindChild<Text>(base.gameObject, "GamePanelCurrent");
            this.NextLevelTxet      = Extensions.FindChild<Text>(base.gameObject, "GamePanelNext");
            this.GamePanelCoinText  = Extensions.FindChild<Text>(base.gameObject, "GamePanelCoinText");
        }
        private void Start()
        {

        }
        private void OnEnable()
        {
            this.CurrentLevelTxet.text = (GameManager.GetCurLevel() + 1).ToString();

            // Levels are 0-based here, so at level 0 the labels read 1 and 2; once the current
            // level reaches GameDataManage.MaxLevel, the next label shows MAX instead of a number.
            if (GameManager.GetCurLevel() >= GameDataManage.MaxLevel)
            {
                this.NextLevelTxet.text = "MAX";
            }
            else
            {
                this.NextLevelTxet.text = (GameManager.GetCurLevel() + 2).ToString();
            }
            Debug.Log("当前场景名：" + SceneManager.GetActiveScene().name);
            AnalyzeEventHelp.AnalyzeStartLevel("Level" + (GameManager.GetCurLevel() + 1).ToString());
        }
        private void Update()
        {
            // Both values are read every frame rather than on events, so the bar and coin text
            // stay current without any subscriptions to add or remove.
            this.ProgressImage.fillAmount = GameManager.gm.GetLevelProgress();
            this.RefreshGoldGoin();
        }
        private void RefreshGoldGoin()
        {
            this.GamePanelCoinText.text = GameDataManage.GoldCoin.ToString();
        }
    }
}

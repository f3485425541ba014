/*
 * Final screen after the last level, offering a progress reset or a replay. ResetAllLevel first
 * calls GameManager.RestAllLevel. Both buttons then rebuild the level at GetCurLevel() + 1, either
 * by generating it through LevelGenerator or by loading the scene named Level plus that number,
 * and then open the start panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
namespace BumpBall
{
    /// <summary>
    /// 通过所有关卡的最终界面
    /// </summary>
    public class PassAllLevelPanel : SceneCtrl
    {
        private Button ResetAllLevel;          // 重置所有关卡
        private Button PlayAgain;              // 再玩一次
        private void Awake()
        {
            this.ResetAllLevel = Extensions.FindChild<Button>(base.gameObject, "ResetAllLevel");
            this.PlayAgain     = Extensions.FindChild<Button>(base.gameObject, "PlayAgain");
        }
        private void Start()
        {
            BindButton(ResetAllLevel, delegate
            {
                GameManager.RestAllLevel();                                                                         // 重置所有关卡
                // IsAutoGeneratorLevels chooses between generating the level in place and loading
                // a prebuilt scene.
                if (GameManager.IsAutoGeneratorLevels == true)
                {
                    LevelGenerator.mInstance.CreateLevel( GameManager.GetCurLevel() + 1);
                }
                else
                {
                    // Scene names are 1-based, so current level 0 loads Level1.
                    // SceneManager.LoadScene completes on the next frame, after the OpenPanel call
                    // below has already run.
                    SceneManager.LoadScene("Level" + ( GameManager.GetCurLevel() + 1).ToString());              // 从新加载游戏场景
                }
                PanelManager.mInstance.OpenPanel(PanelManager.mSceneNameEnum.StartPanel);                   // 打开开始界面
            });

            BindButton(PlayAgain, delegate
            {
                if (GameManager.IsAutoGeneratorLevels == true)
                {
                    LevelGenerator.mInstance.CreateLevel(GameManager.GetCurLevel() + 1);
                }
                else
                {
                    SceneManager.LoadScene("Level" + ( GameManager.GetCurLevel() + 1).ToString());          // 从新加载游戏场景
                }
                PanelManager.mInstance.OpenPanel(PanelManager.mSceneNameEnum.StartPanel);                   // 打开开始界面
            });
        }
        private void Update()
        {

        }
    }
}

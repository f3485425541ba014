/*
 * Keeps the player's coin total and skin ownership and selection in PlayerPrefs through static
 * members, so the values outlive any instance and survive between sessions. Writing coins also
 * raises a UI refresh event, and a skin can only become the selected one after UnlockSkin has
 * marked it owned.
 */
using UnityEngine;

namespace BumpBall
{
    /// <summary>
    /// 游戏数据管理
    /// </summary>
    public class GameDataManage : MonoBehaviour
    {
        /// <summary>
        /// 最大关卡
        /// </summary>
        public const int MaxLevel = 99;

        /// <summary>
        /// 金币计数
        /// </summary>
        public static int GoldCoinAddCount=0;

        /// <summary>
        /// 金币
        /// </summary>
        public static int GoldCoin
        {
            // A missing key reads as 0 coins.
            get => PlayerPrefs.GetInt("GoldCoin", 0);
            set
            {
                // Stored before the event fires, so handlers that read GoldCoin see the new total.
                PlayerPrefs.SetInt("GoldCoin", value);
                //更新界面上显示的金币
                GameManager.GoldCoinEvent?.Invoke();
            }
        }

        /// <summary>
        /// 判断是否有此皮肤
        /// </summary>
        /// <param name="index">皮肤id</param>
        public static bool CheckHasSkin(int index)
        {
            // Keys append the id, so skin 3 uses "HasSkin3"; only a stored 1 counts as owned.
            return PlayerPrefs.GetInt("HasSkin" + index, 0) == 1 ? true : false;
        }


        /// <summary>
        /// 解锁皮肤
        /// </summary>
        /// <param name="index">皮肤id</param>
        public static void UnlockSkin(int index)
        {
            PlayerPrefs.SetInt("HasSkin" + index, 1);
        }


        /// <summary>
        /// 设置当前选中的皮肤
        /// </summary>
        /// <param name="index">皮肤id</param>
        public static void SetCurrentSelectSkin(int index)
        {
            // Unowned ids are ignored, leaving the previous selection unchanged and sending no
            // analytics event.
            if (CheckHasSkin(index))
            {
                PlayerPrefs.SetInt("CurrentSelectSkin", index);

                //添加统计事件,用来统计用户使用这个皮肤的次数
                AnalyzeEventHelp.AnalyzeEvent("CurrentSelectSkin" + index);
            }
               
        }

        /// <summary>
        /// 获取当前选中的皮肤的id
        /// </summary>
        /// <returns></returns>
        public static int GetCurrentSelectSkin()
        {
            // Returns skin 0 when nothing has been selected yet.
            return PlayerPrefs.GetInt("CurrentSelectSkin", 0);
        }
    }
}

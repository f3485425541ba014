/*
 * Exercises the hub's skin shop and daily-task panels through taps and direct button invokes. Each
 * test seeds saved state in the callback given to Play, then checks JZGameCtrl.Coin, PlayerPrefs
 * keys and which state child of each item or task row is active. Skin items are reached by index
 * in shopPanel.itemInfos, and task rows by child order under taskRoot.
 */
using System;
using lanrorel;
using UnityEngine;
using Xunit;
using T = lanrorel.TaskPanel.Task.TaskType;

namespace Tests
{
    /// <summary>The skin shop (JZShopPanel, ShowModle, SkinItem) and the daily tasks (TaskPanel, TaskItem).</summary>
    public class ShopTests : GameTest
    {
        /// <summary>
        /// This uses the same yyyyMMdd form as the TaskDay key, so seeding TaskDay with it keeps
        /// saved task progress, while any other day's value clears it.
        /// </summary>
        static string Today => DateTime.Now.ToString("yyyyMMdd");

        SkinItem Item(int i) => s.shopPanel.itemInfos[i];

        /// <summary>
        /// Reports whether the item's child named part, such as using, use, locked or try, is
        /// active.
        /// </summary>
        bool State(int i, string part) => Item(i).gameObject.FindChild(part).activeSelf;

        void Click(int i)
        {
            Item(i).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            // The short wait lets the preview panel update before the caller asserts.
            Run("wait 0.1");
        }

        TaskItem Row(int i) => s.taskPanel.taskRoot.GetChild(i).GetComponent<TaskItem>();

        [Fact]
        public void ShopTabsItemsEquipUnlockTryFreeCoinsAndUnpaidPacks()
        {
            Play(() => PlayerPrefs.SetInt("JZGameCtrlCoin", 150));
            Run("tap ShopPanel", "wait 0.5");
            var shop = s.shopPanel;
            Assert.True(shop.panelRoot[0].activeSelf);
            Assert.True(shop.grayTabs[1].activeSelf);
            Assert.False(shop.grayTabs[2].activeSelf);
            Run("tap ChangeTab1", "tap Pay2");
            Assert.True(shop.panelRoot[1].activeSelf);
            // An unpaid coin pack is expected to be logged and to leave the 150 coins untouched.
            Assert.Contains("billing: unpaid 金币2000", log.ToString());
            Assert.Equal(150, JZGameCtrl.Coin);

            Run("tap ChangeTab0");
            Assert.Equal(30, shop.skinItemRoot.childCount);
            Assert.True(State(0, "using"));
            Assert.True(State(1, "locked"));
            Assert.Equal("100", Item(1).gameObject.FindChild<UnityEngine.UI.Text>("Price").text);

            // Unlocking with coins equips the skin; tapping an unlocked one equips it back.
            Click(1);
            Assert.True(s.showModle.unLock.activeSelf);
            Assert.False(s.showModle.timeLimit.activeSelf);
            // Worked: 150 coins minus the price of 100 leaves 50, and skin 1 becomes the one in
            // use.
            Run("tap UnLock");
            Assert.Equal(50, JZGameCtrl.Coin);
            Assert.Equal(1, PlayerPrefs.GetInt("UsingSkin"));
            Assert.True(State(1, "using"));
            Assert.True(State(0, "use"));
            Click(0);
            Assert.Equal(0, PlayerPrefs.GetInt("UsingSkin"));
            Assert.True(State(1, "use"));

            // Too dear: no ad, so neither trial nor free coins are offered.
            Click(6);
            Assert.False(s.showModle.unLock.activeSelf);
            Assert.False(s.showModle.freeIcon.activeSelf);
            TJAds.hasAd = true;
            Click(6);
            // Free coins take the balance from 50 to 150, so they pay 100.
            Run("tap FreeCoin");
            Assert.Equal(150, JZGameCtrl.Coin);
            Run("tap SHIyong");
            Assert.Equal(6, PlayerPrefs.GetInt("UsingSkin"));
            Click(0);
            // Once another skin is equipped, the trial skin shows its try state, and tapping it
            // equips it again.
            Assert.True(State(6, "try"));
            Click(6);
            Assert.True(State(6, "using"));

            // Where there is no billing the coin packs' tab is not offered.
            s.ctrl.gameType = GameType.noADnoPay;
            Run("tap Close", "wait 0.5", "tap ShopPanel", "wait 0.5");
            Assert.True(shop.panelRoot[0].activeSelf);
            Assert.False(shop.grayTabs[1].activeSelf);

            Run("tap Close", "wait 0.5", "tap StartBall", "wait 0.5");
            // UsingSkin 6 maps to the Ball7 prefab, so the ball mode's skin index is one less than
            // the prefab number.
            Assert.Equal("Ball7(Clone)", s.ballMode.GetComponentInChildren<SkinChanger>().lastSkin.name);
        }

        [Fact]
        public void SkinItem_StatesGoInPriorityOrder()
        {
            Play(() =>
            {
                // Seeded cases: 12 is in use and 15 is unlocked. Skins 3 and 24 have fresh trials,
                // while skin 4's trial is 61 minutes old. Skin 5 has a trial and is also unlocked.
                PlayerPrefs.SetInt("UsingSkin", 12);
                PlayerPrefs.SetInt("UnLockSkin15", 1);
                PlayerPrefs.SetString("BuffTimeSkin3", DateTime.Now.Ticks.ToString());
                PlayerPrefs.SetString("BuffTimeSkin4", DateTime.Now.AddMinutes(-61).Ticks.ToString());
                PlayerPrefs.SetString("BuffTimeSkin5", DateTime.Now.Ticks.ToString());
                PlayerPrefs.SetInt("UnLockSkin5", 1);
                PlayerPrefs.SetString("BuffTimeSkin24", DateTime.Now.Ticks.ToString());
            });
            Run("tap ShopPanel", "wait 0.5");
            Assert.True(State(12, "using"));
            Assert.True(State(0, "use"));
            Assert.True(State(15, "use"));
            // An unlock outranks a trial for skin 5, and skin 24's own lock state outranks its
            // trial. Skin 4's old trial has lapsed, so it is locked.
            Assert.True(State(5, "use"));
            Assert.True(State(24, "lockByhaoping"));
            Assert.True(State(3, "try"));
            Assert.True(State(4, "locked"));
            Assert.False(State(3, "locked"));
        }

        [Fact]
        public void TasksShowProgressPayClaimsSkipThroughAnAdAndClearTheRedPoint()
        {
            Play(() =>
            {
                PlayerPrefs.SetString("TaskDay", Today);
                PlayerPrefs.SetInt("TaskCount" + T.hitOn1, 1);
                PlayerPrefs.SetInt("TaskCount" + T.Get700ScoreInNormalMode, 900);
            });
            Assert.True(s.titleUI.taskRedPoint.activeSelf);
            // 300 seconds online fills the five-minute row, and the saved 900 is capped to
            // 700/700.
            Run("wait 300", "tap OpenTaskPanel");
            Assert.Equal(9, s.taskPanel.taskRoot.childCount);
            Assert.Equal("5/5", Row(0).taskProgress.text);
            Assert.Equal("5/10", Row(3).taskProgress.text);
            Assert.Equal(0.5f, Row(3).taskSlider.value);
            Assert.Equal("700/700", Row(2).taskProgress.text);
            Assert.Equal("0/3", Row(1).taskProgress.text);
            // With no ad available, an unfinished task offers neither a claim nor a skip button.
            Assert.False(Row(1).taskGetBtn.activeSelf);
            Assert.False(Row(1).taskSkipBtn.activeSelf);

            Run("tap GetReward", "tap GetReward", "tap GetReward");
            // Worked: the three claimable rows pay 20, 50 and 50 for 120 in all.
            Assert.Equal(20 + 50 + 50, JZGameCtrl.Coin);
            Assert.True(Row(0).taskHasGet.activeSelf);
            Assert.False(Row(5).taskGetBtn.activeSelf);
            Run("tap Close");
            Assert.False(s.titleUI.taskRedPoint.activeSelf);

            TJAds.hasAd = true;
            Run("tap OpenTaskPanel");
            Assert.True(Row(1).taskSkipBtn.activeSelf);
            Run("tap GetRewardByAD");
            Assert.Equal("3/3", Row(1).taskProgress.text);
            Assert.False(Row(1).taskHasGet.activeSelf);
            Run("tap GetReward");
            // The skipped task pays the last 30, taking 120 to 150.
            Assert.Equal(150, JZGameCtrl.Coin);
            Assert.True(Row(1).taskHasGet.activeSelf);
        }

        [Fact]
        public void TaskPanel_OnlineTimeCarriesOverTheDayAndEverythingClearsOnANewDay()
        {
            foreach (var day in new[] { Today, "20000101" })
            {
                Play(() =>
                {
                    PlayerPrefs.SetString("TaskDay", day);
                    // Worked: on the same day the 250 saved seconds plus the 60-second wait reach
                    // 310, enough for 5/5. On an old day everything is cleared, so only the 60
                    // seconds count, giving 1/5, and the claimed 8/8 row goes back to 0/8
                    // unclaimed.
                    PlayerPrefs.SetFloat("TaskOnlineTime", 250);
                    PlayerPrefs.SetInt("TaskCount" + T.onLine5Min, 4);
                    PlayerPrefs.SetInt("TaskCount" + T.play8Games, 8);
                    PlayerPrefs.SetInt("TaskGet" + T.play8Games, 1);
                });
                Run("wait 60", "tap OpenTaskPanel");
                bool today = day == Today;
                Assert.Equal(today ? "5/5" : "1/5", Row(0).taskProgress.text);
                Assert.Equal(today, Row(4).taskHasGet.activeSelf);
                Assert.Equal(today ? "8/8" : "0/8", Row(4).taskProgress.text);
                // TaskDay is rewritten to today in both cases.
                Assert.Equal(Today, PlayerPrefs.GetString("TaskDay"));
            }
        }
    }
}

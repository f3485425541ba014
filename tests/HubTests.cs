/*
 * Drives the hub scene's title, rewards and panels through GameTest. Most tests call Play,
 * optionally seeding PlayerPrefs and the TJ settings before the first frame, then tap buttons by
 * name with Run. They assert on UI activity, coin totals in JZGameCtrl.Coin and PlayerPrefs,
 * console lines in log for toasts, ads and billing, and TJGsa events. Helpers read sign-in day
 * states, flatten the last event with a given id, end a ball round through s.ctrl.GameOver, and
 * open the revive UI by hitting an enemy in the stuck-ball mode. The last two tests work on the
 * Curtains mesh and on VarParamData directly.
 */
using System;
using System.Linq;
using Example;
using lanrorel;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The hub: start, title, game over rewards, panels of the title, HuaWeiPay, Curtains.</summary>
    public class HubTests : GameTest
    {
        /// <summary>
        /// Each sign-in day is a child named by its number, holding state children such as Get and
        /// HasGet. activeSelf ignores whether the panel itself is open.
        /// </summary>
        bool Day(int day, string part) => s.signInPanel.gameObject.FindChild(day.ToString()).FindChild(part).activeSelf;

        bool Shown(string button) => s.signInPanel.gameObject.FindChild(button).activeSelf;

        /// <summary>
        /// Takes the latest event with that id and flattens its dictionary to "key=value". Single
        /// throws unless the event has exactly one entry.
        /// </summary>
        static string Event(string id) => TJGsa.events.Last(e => e.id == id).dic.Select(kv => kv.Key + "=" + kv.Value).Single();

        [Fact]
        public void StartOpensTitleRestoresOnHuaweiAndShowsBannerAfterOneSecond()
        {
            TJApp.channel = "huawei";
            // The scene is loaded without Play, so the restore log can be checked before any frame
            // runs and time can be stepped in finer waits.
            s = HubScene.Load();
            Assert.Contains("billing: no purchase to restore", log.ToString());
            c = new Commands(s, log);
            Run("wait 0.9");
            Assert.True(Active(s.titleUI));
            Assert.False(Active(s.mainUI));
            // Together the two waits place the banner request between 0.9 s and 1.5 s after load.
            Assert.DoesNotContain("ad: no banner to show", log.ToString());
            Run("wait 0.6");
            Assert.Contains("ad: no banner to show", log.ToString());
            Assert.False(Active(s.gameOverUI));
            Assert.True(Active(s.mainPanel));
        }

        [Fact]
        public void TitleShowsCoinsRedPointsAndHidesCp1OnVivo()
        {
            Play(() =>
            {
                PlayerPrefs.SetInt("JZGameCtrlCoin", 50);
                // With today's TaskDay and a saved count for hitOn1, the task red point shows. The
                // replay with emptied prefs leaves it off.
                PlayerPrefs.SetString("TaskDay", DateTime.Now.ToString("yyyyMMdd"));
                PlayerPrefs.SetInt("TaskCount" + TaskPanel.Task.TaskType.hitOn1, 1);
                TJApp.channel = "vivo";
            });
            Assert.Equal("50", s.coinUnit.coinText.text);
            Assert.Equal("50", s.mainPanel.diamondsText.text);
            Assert.Equal("1", s.mainPanel.levelText.text);
            Assert.True(s.titleUI.signInredPoint.activeSelf);
            Assert.True(s.titleUI.taskRedPoint.activeSelf);
            // cp1 is hidden on vivo and shown on the default empty channel.
            Assert.False(s.titleUI.cp1.activeSelf);

            TJApp.channel = "";
            Play();
            Assert.True(s.titleUI.cp1.activeSelf);
            Assert.False(s.titleUI.taskRedPoint.activeSelf);
        }

        /// <summary>
        /// Ends the ball round directly with GameOver(300, true, 1f, hitLevel) instead of playing
        /// it; only hitLevel varies between calls.
        /// </summary>
        void EndBallRound(int hitLevel)
        {
            Run("tap StartBall", "wait 0.5");
            s.ctrl.GameOver(300, true, 1f, hitLevel);
            Run("wait 1");
        }

        [Fact]
        public void GetDiamindAddsTheRewardAndGetDiamind3TriplesItThroughAnAd()
        {
            Play();
            EndBallRound(1);
            // hitLevel 1 rewards 5. hitLevel 2 rewards 4, which GetDiamind3 triples to 12, for a
            // total of 17.
            Assert.Equal("+5", s.gameOverUI.getDiamind.text);
            Run("tap GetDiamind", "wait 1");
            Assert.Equal(5, JZGameCtrl.Coin);
            Assert.False(Active(s.gameOverUI));
            Assert.True(Active(s.titleUI));

            EndBallRound(2);
            // Without an ad, GetDiamind3 pays nothing and the game-over UI stays open.
            Run("tap GetDiamind3", "wait 1");
            Assert.Equal(5, JZGameCtrl.Coin);
            Assert.True(Active(s.gameOverUI));
            TJAds.hasAd = true;
            Run("tap GetDiamind3", "wait 1");
            Assert.Equal(5 + 3 * 4, JZGameCtrl.Coin);
            Assert.Equal("17", s.mainPanel.diamondsText.text);
            Assert.True(Active(s.titleUI));
        }

        [Fact]
        public void SettingsOpenCloseAndReportChoices()
        {
            Play();
            Run("tap OpenSetting", "wait 0.3");
            Assert.True(Active(s.setting));
            Assert.Equal(1f, s.setting.CG.alpha);
            Run("tap SoundOff");
            Assert.Equal("music=off", Event("n_setting"));
            Run("tap ZhendongOn");
            Assert.Equal("shake=on", Event("n_setting"));
            Run("tap Close", "wait 0.3");
            Assert.False(Active(s.setting));
        }

        string Redeem(string code)
        {
            // Every call reopens the redeem UI first, so it still works after a successful code
            // has closed the UI.
            Run("tap OpenReedom", "type reedomInputField " + code, "tap Commit", "wait 0.3");
            return s.reedomUI.tip.text;
        }

        [Fact]
        public void RedeemCodesPayOnceEachAndWrongOrEmptyCodesShowTheTip()
        {
            Play();
            // Non-matching codes, the empty one and a prefix without its digit included, leave
            // coins at 0 and the UI open.
            Assert.Equal("兑换码错误!!!", Redeem("HELLO"));
            Assert.Equal("兑换码错误!!!", Redeem(""));
            Assert.Equal("兑换码错误!!!", Redeem("AJZTQ"));
            Assert.Equal(0, JZGameCtrl.Coin);
            Assert.True(Active(s.reedomUI));
            // AJZTQ1 pays 100 and closes the UI. AJZTQ2 has the same type, so it is refused. B
            // adds 300, and C adds 200 and unlocks skin 15.
            Redeem("AJZTQ1");
            Assert.Equal(100, JZGameCtrl.Coin);
            Assert.False(Active(s.reedomUI));
            Assert.Equal("同种类型的兑换码只能使用一次哦～", Redeem("AJZTQ2"));
            Assert.Equal(100, JZGameCtrl.Coin);
            Redeem("BJZTQ7");
            Assert.Equal(400, JZGameCtrl.Coin);
            Assert.Equal(0, PlayerPrefs.GetInt("UnLockSkin15"));
            Redeem("CJZTQ9");
            Assert.Equal(600, JZGameCtrl.Coin);
            Assert.Equal(1, PlayerPrefs.GetInt("UnLockSkin15"));
            Assert.Equal("同种类型的兑换码只能使用一次哦～", Redeem("CJZTQ9"));
            Assert.Equal(600, JZGameCtrl.Coin);
        }

        [Fact]
        public void SignInPaysTheDayAndTheAdDoublesIt()
        {
            Play();
            Run("tap SignInPanel", "wait 0.3");
            Assert.True(Day(1, "Get"));
            // BtnAD stays hidden without an ad. With TJAds.hasAd, the ad claim pays double (40)
            // and records double=1.
            Assert.False(Shown("BtnAD"));
            Run("tap Open");
            Assert.Equal(20, JZGameCtrl.Coin);
            Assert.True(Day(1, "HasGet"));
            Run("tap CloseSign", "wait 0.3");
            Assert.False(Active(s.signInPanel));
            Assert.False(s.titleUI.signInredPoint.activeSelf);

            TJAds.hasAd = true;
            Play();
            Run("tap SignInPanel", "wait 0.3", "tap BtnAD");
            Assert.Equal(40, JZGameCtrl.Coin);
            Assert.Equal("double=1", Event("n_signin"));
        }

        [Fact]
        public void JZSignInPanel_DayStatesRewardsAndSignedToday()
        {
            // Rewards for sign-in days 1 to 7; the seventh also unlocks skin 15.
            int[] pay = { 20, 50, 100, 250, 450, 600, 1000 };
            for (int k = 0; k < 7; k++)
            {
                Play(() =>
                {
                    // SignDay k with the last sign-in a day ago makes day k+1 claimable and days
                    // up to k signed. Play empties the prefs each pass, so each coin total is that
                    // day's pay alone.
                    PlayerPrefs.SetInt("SignDay", k);
                    // lastSignTime is saved as DateTime ticks in text form.
                    PlayerPrefs.SetString("lastSignTime", DateTime.Now.AddDays(-1).Ticks.ToString());
                });
                Run("tap SignInPanel", "wait 0.3");
                for (int d = 1; d <= 7; d++)
                {
                    Assert.Equal(d <= k, Day(d, "HasGet"));
                    Assert.Equal(d == k + 1, Day(d, "Get"));
                }
                Run("tap Open");
                Assert.Equal(pay[k], JZGameCtrl.Coin);
                Assert.Equal(k == 6 ? 1 : 0, PlayerPrefs.GetInt("UnLockSkin15"));
                Assert.Equal(k + 1, PlayerPrefs.GetInt("SignDay"));
            }
            // Signed today (the 7th sign-in): nothing to claim, and the whole week shows as signed.
            Run("tap CloseSign", "wait 0.3", "tap SignInPanel", "wait 0.3");
            Assert.False(Shown("Open") || Shown("BtnAD"));
            for (int d = 1; d <= 7; d++)
                Assert.True(Day(d, "HasGet") && !Day(d, "Get"));
        }

        /// <summary>
        /// Sets the channel, seeds the hub coins, enters the stuck-ball mode and hits an enemy,
        /// which opens the revive UI.
        /// </summary>
        void OpenRevive(int coins, string channel = "")
        {
            TJApp.channel = channel;
            Play(() => PlayerPrefs.SetInt("JZGameCtrlCoin", coins));
            Run("tap StartStuckBallMode", "wait 0.3", "hit StackballController Enemy", "wait 0.7");
        }

        [Fact]
        public void ReviveUI_CoinContinueNeedsTenCoins()
        {
            // 15 coins is enough: continuing costs 10, leaves 5 and shows no game over.
            OpenRevive(15);
            Assert.True(s.reviveUI.zuanshiEnough.activeSelf);
            Run("tap CoinContinue", "wait 0.5");
            Assert.Equal(5, JZGameCtrl.Coin);
            Assert.False(Active(s.reviveUI));
            Assert.False(Active(s.gameOverUI));

            OpenRevive(9);
            Assert.True(s.reviveUI.zuanshiNoenough.activeSelf);
            Run("tap CoinContinue", "wait 0.5");
            // Below 10 coins the button is not interactable, so Run logs the refused tap and
            // nothing changes.
            Assert.Contains("CoinContinue is not interactable", log.ToString());
            Assert.Equal(9, JZGameCtrl.Coin);
            Assert.True(Active(s.reviveUI));
        }

        [Fact]
        public void ReviveUI_CountdownAdWithoutAdCancelAndTimeOut()
        {
            // On 4399 the ad button shows without an ad.
            OpenRevive(0, "4399");
            Assert.False(s.reviveUI.cancleRevive.activeSelf);
            Run("wait 1.8");
            // 5 units at 1 a second: half the fill is gone after 2.5 s, the cancel option shows below 3.
            Assert.InRange(s.reviveUI.image.fillAmount, 0.48f, 0.52f);
            Assert.True(s.reviveUI.cancleRevive.activeSelf);
            // On 4399 the ad button works without a loaded ad: it logs that no ad is available,
            // and the countdown keeps falling by one a second.
            Run("tap ADContinue");
            Assert.Contains("ad: no ad", log.ToString());
            float left = s.reviveUI.tempTime;
            Run("wait 1");
            Assert.InRange(s.reviveUI.tempTime, left - 1.05f, left - 0.95f);
            // Cancelling closes the revive UI into the fail screen.
            Run("tap Cancle", "wait 0.5");
            Assert.False(Active(s.reviveUI));
            Assert.True(Active(s.gameOverUI));
            Assert.True(s.gameOverUI.LevelFail.activeSelf);

            OpenRevive(0);
            // At 4.8 s since the hit the panel is still up, so frames are stepped one by one until
            // tempTime drops below zero.
            Run("wait 4.1");
            Assert.True(Active(s.reviveUI));
            // The time-out cancels once: its click is not replayed while the panel closes.
            while (s.reviveUI.tempTime >= 0) Host.Frame();
            // lastPlayed is cleared after the time-out; staying null shows that no click sound is
            // played again while the panel closes.
            s.soundControl.audioSource.lastPlayed = null;
            Run("wait 0.1");
            Assert.Null(s.soundControl.audioSource.lastPlayed);
            Run("wait 0.7");
            Assert.False(Active(s.reviveUI));
            Assert.True(Active(s.gameOverUI));
        }

        [Fact]
        public void HelpOpensOnFirstTabSwitchesTabsAndCloses()
        {
            Play();
            Run("tap OpenHelp", "wait 0.3");
            Assert.True(s.helpUI.panelRoot[0].activeSelf);
            Run("tap ChangeTab2");
            // Tab 2 shows only panel 2 and swaps its tab from the grey image to the active one.
            Assert.Equal(new[] { false, false, true, false }, s.helpUI.panelRoot.Select(p => p.activeSelf));
            Assert.True(s.helpUI.activeTabs[2].activeSelf);
            Assert.False(s.helpUI.grayTabs[2].activeSelf);
            Run("tap Close", "wait 0.3");
            Assert.False(Active(s.helpUI));
        }

        [Fact]
        public void RatingPaysUnlocksSkin24AndStopsThePrompt()
        {
            Play(() =>
            {
                // rateCount 3 with ads on makes this a prompt visit (see the table in the next
                // test).
                PlayerPrefs.SetInt("rateCount", 3);
                TJCfg.adOpen = true;
            });
            Assert.True(Active(s.rateUsUI));
            Run("tap RateUS", "wait 0.3");
            // Rating pays 200 coins and saves the unlock of skin 24.
            Assert.Equal(200, JZGameCtrl.Coin);
            Assert.Equal(1, PlayerPrefs.GetInt("UnLockSkin24"));
            Assert.False(Active(s.rateUsUI));
            // Four more title opens cover a full cycle of the count, and none of them shows the
            // prompt once rated.
            for (int i = 0; i < 4; i++) s.titleUI.Open();
            Run("wait 0.3");
            Assert.False(Active(s.rateUsUI));

            // Opened while game time stands still, the panel still fades in.
            Time.timeScale = 0;
            s.rateUsUI.Open();
            Run("wait 0.3");
            // An alpha of 1 with timeScale 0 shows that the fade does not run on scaled time.
            Assert.Equal(1f, s.rateUsUI.CG.alpha);
        }

        [Fact]
        public void TitleUI_RatePromptOnEveryFourthVisitWhileNotRatedAndAdsOn()
        {
            // Each row gives the saved rateCount, the Rate flag, the ads switch and the expected
            // prompt. The prompt shows only when count + 1 is a multiple of 4 (3 to 4, 7 to 8),
            // Rate is 0 and ads are on.
            foreach (var (count, rated, ads, shown) in new[] { (2, 0, true, false), (3, 0, true, true), (7, 0, true, true), (3, 1, true, false), (3, 0, false, false) })
            {
                Play(() =>
                {
                    PlayerPrefs.SetInt("rateCount", count);
                    PlayerPrefs.SetInt("Rate", rated);
                    TJCfg.adOpen = ads;
                });
                Assert.Equal(shown, Active(s.rateUsUI));
                // Every visit raises rateCount by one, whether the prompt shows or not.
                Assert.Equal(count + 1, PlayerPrefs.GetInt("rateCount"));
            }
        }

        [Fact]
        public void EscapeQuits()
        {
            Play();
            Run("key Escape");
            // Escape requests a quit through Host.quitRequested.
            Assert.True(Host.quitRequested);
        }

        [Fact]
        public void HuaWeiPayGoesThroughBillingAndPaysOnlyWhenPaid()
        {
            Play();
            Run("tap BuyBtnClick", "wait 0.3");
            Assert.True(Active(s.huaWeiPay));
            foreach (var p in new[] { 6, 30, 68, 128, 328, 648 }) Run("tap Pay" + p);
            // Splitting on the phrase counts its occurrences: one unpaid billing line for each of
            // the six buttons.
            Assert.Equal(6, log.ToString().Split("billing: unpaid").Length - 1);
            Assert.Equal(0, JZGameCtrl.Coin);

            TJIap.paid = true;
            Run("tap Pay68");
            // Once billing succeeds, Pay68 pays 420 coins and spawns 5 effect children, which are
            // gone within a second.
            Assert.Equal(420, JZGameCtrl.Coin);
            Assert.Equal("420", s.mainPanel.diamondsText.text);
            Assert.Equal(5, s.currencyEffect.transform.childCount);
            Run("wait 1");
            Assert.Equal(0, s.currencyEffect.transform.childCount);
            Run("tap CloseBtn");
            Assert.False(Active(s.huaWeiPay));
        }

        [Fact]
        public void CurtainsBuildsItsGridAndFollowsItsPointBodies()
        {
            // Density 4 gives a 5 by 5 grid: 25 vertices and UVs, and 4×4 quads of two triangles
            // each, 96 indices. The first quad uses vertices 0, 5, 6 and 0, 6, 1.
            Play(() => s.curtains.Density = 4);
            var mesh = s.curtains.GetComponent<MeshFilter>().mesh;
            Assert.Equal(25, mesh.vertices.Length);
            Assert.Equal(25, mesh.uv.Length);
            Assert.Equal(6 * 16, mesh.triangles.Length);
            Assert.Equal(new[] { 0, 5, 6, 0, 6, 1 }, mesh.triangles.Take(6));
            // The last vertex is the far corner (3.3, 5.77) with UV (1, 1); vertex 1 sits one step
            // of 1/4 along u.
            Assert.Equal(new Vector3(3.3f, 5.77f, 0), mesh.vertices[24]);
            Assert.Equal(new Vector2(1, 1), mesh.uv[24]);
            Assert.Equal(new Vector2(0.25f, 0), mesh.uv[1]);
            // Moving the child named "12" is copied into vertex 12 within 0.05 s.
            s.curtains.transform.Find("12").localPosition = new Vector3(1, 2, 3);
            Run("wait 0.05");
            Assert.Equal(new Vector3(1, 2, 3), mesh.vertices[12]);
        }

        [Fact]
        public void VarParamDataStoresValuesByNameWithDefaultsAndOverwrites()
        {
            var data = new VarParamData();
            data.SetColor("c", Color.red);
            data.SetVector("v", new Vector4(1, 2, 3, 4));
            data.SetFloat("f", 1.5f);
            data.SetInt("i", 7);
            Assert.Equal(Color.red, data.GetColor("c"));
            Assert.Equal(new Color(1, 2, 3, 4), data.GetVector("v"));
            Assert.Equal(1.5f, data.GetFloat("f"));
            Assert.Equal(7, data.GetInt("i"));

            // Unknown names give defaults; a name keeps its last value, whatever type it held.
            Assert.Equal(Color.black, data.GetColor("x"));
            Assert.Equal(new Color(0, 0, 0, 0), data.GetVector("x"));
            Assert.Equal(0f, data.GetFloat("x"));
            Assert.Equal(0, data.GetInt("x"));
            data.SetFloat("x", 2.5f);
            // Reading a float as an int rounds halves to the even neighbour: 2.5 gives 2 and 3.5
            // gives 4.
            Assert.Equal(2, data.GetInt("x"));
            data.SetFloat("x", 3.5f);
            Assert.Equal(4, data.GetInt("x"));
            data.SetInt("x", 9);
            Assert.Equal(9f, data.GetFloat("x"));
            // A name last set as an int cannot be read as a colour, and a null name is rejected
            // when setting.
            Assert.Throws<InvalidCastException>(() => data.GetColor("x"));
            Assert.Throws<ArgumentNullException>(() => data.SetInt(null, 1));
        }
    }
}

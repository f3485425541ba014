/*
 * Drives the cqpz mode end to end through the hub scene. Each test calls Enter, which reloads the
 * scene through GameTest.Play with the saved level and coins written into PlayerPrefs before the
 * first frame, then taps the mode's start button. Small helpers read panel visibility and texts by
 * child name under s.cqpz, collect the level's Obstacle components including inactive ones, and
 * deliver a collision to the player. Tests then step input and time with Run lines and Host.Frame.
 * They assert on panels, obstacle layout and motion, coins, and game data read through static
 * members such as GameDataManage and GameManager.
 */
using System;
using System.Linq;
using BumpBall;
using lanrorel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The cqpz (BumpBall) mode: its round, level texts, obstacle motion, panels, game data and the hub's cqpz branches.</summary>
    public class CqpzTests : GameTest
    {
        /// <summary>Loads the scene with a saved cqpz level (0-based) and coins, then opens the mode.</summary>
        void Enter(int level = 0, int coins = 0)
        {
            // Setup runs after the scene loads but before its first frame, so the mode starts from
            // these saved values. CurLevel is 0-based: level 0 shows as "1" on the game panel.
            Play(() =>
            {
                PlayerPrefs.SetInt("CurLevel", level);
                PlayerPrefs.SetInt("GoldCoin", coins);
            });
            // Tests assert straight after Enter, for example that StartPanel is shown, so this
            // wait must cover the mode's opening.
            Run("tap StartCQPZMode", "wait 1");
        }

        /// <summary>
        /// activeInHierarchy counts a child as hidden whenever any parent panel is off, not just
        /// when the child itself is disabled.
        /// </summary>
        bool Shown(string name) => s.cqpz.FindChild(name).activeInHierarchy;

        /// <summary>
        /// Reads the Text component of the named child under s.cqpz, used for panel labels,
        /// counters and result tips alike.
        /// </summary>
        string Text(string name) => s.cqpz.FindChild<Text>(name).text;

        /// <summary>
        /// Passing true includes inactive obstacles, so counts such as 13 for level 1 cover every
        /// built piece, shown or not.
        /// </summary>
        Obstacle[] Obstacles => s.cqpzLevel.GetComponentsInChildren<Obstacle>(true);

        /// <summary>
        /// First throws InvalidOperationException if no obstacle is tagged Enemy; level 1 has 6 of
        /// them.
        /// </summary>
        GameObject Enemy => Obstacles.First(o => o.CompareTag("Enemy")).gameObject;

        /// <summary>The host's contact: other's collider touches the player.</summary>
        void Touch(GameObject other)
        {
            // A Collision is built around the other object's collider and delivered by
            // SendMessage, so the player's handler runs as on a contact. The following frame lets
            // what it starts, such as the revive panel, appear before the asserts.
            s.cqpzPlayer.SendMessage("OnCollisionEnter", new Collision(other.GetComponent<Collider>()));
            Host.Frame();
        }

        /// <summary>
        /// Keeps only x and z, to two decimals, so layout asserts ignore height and float noise;
        /// for example (-4.2857, 0.5, -9.6428) becomes "-4.29,-9.64".
        /// </summary>
        static string Round(Vector3 v) => v.x.ToString("0.00") + "," + v.z.ToString("0.00");

        [Fact]
        public void RoundFromStartPanelToTheNextLevel()
        {
            Enter(coins: 7);
            // JZGameCtrl.Coin is the hub's coin count, separate from the mode's 7 saved coins. Ten
            // are set so the hub's CoinContinue, which needs ten, is usable later, while
            // StartPanel still shows 7.
            JZGameCtrl.Coin = 10;
            Assert.True(Shown("StartPanel"));
            Assert.Equal("7", Text("StartPanelGoldCoinText"));
            Run("tap StartPanel", "wait 0.5");
            Assert.True(Shown("GamePanel"));
            Assert.False(Shown("StartPanel"));
            Assert.Equal(new[] { "1", "2", "7" }, new[] { Text("GamePanelCurrent"), Text("GamePanelNext"), Text("GamePanelCoinText") });
            Assert.InRange(s.cqpz.FindChild<Image>("GamePanelFill").fillAmount, 0.15f, 0.25f);

            // Drag 320 px left: 4 units, to the enemy of the nearest row's first column, and touch it.
            Run("press 500", "drag 180");
            // Pressing at 500 and dragging to 180 moves 320 px for 4 units, so the drag maps 80 px
            // to one unit of x.
            Assert.Equal(-4f, s.cqpzPlayer.transform.position.x, 3);
            Run("hit Player Obstacle", "release");
            Assert.True(s.reviveUI.gameObject.activeSelf);
            // While the revive UI is open the player must not advance, so z is sampled here and
            // compared half a second later.
            float z = s.cqpzPlayer.transform.position.z;
            Run("wait 0.5");
            Assert.Equal(z, s.cqpzPlayer.transform.position.z);

            // CoinContinue spends the hub coins, closes the revive UI and resumes forward
            // movement, with ReviveEffect shown during the revive.
            Run("tap CoinContinue", "wait 0.5");
            Assert.False(s.reviveUI.gameObject.activeSelf);
            Assert.True(Shown("GamePanel") && Shown("ReviveEffect"));
            Assert.True(s.cqpzPlayer.transform.position.z > z);
            // The 2.5 s wait outlasts the revive period, during which contacts are ignored (see
            // HubReviveAndGameOverButtonsInCqpz), before the finish is touched.
            Run("wait 2.5", "hit Player FinishObj", "wait 1");
            Assert.True(s.gameOverUI.LevelPass.activeInHierarchy);

            // NextLevel saves level 1, returns to the start panel, and puts the player back on the
            // start line at z -14. The game panel then reads "2".
            Run("tap NextLevel", "wait 1");
            Assert.Equal(1, GameManager.GetCurLevel());
            Assert.True(Shown("StartPanel"));
            Assert.Equal(-14f, s.cqpzPlayer.transform.position.z);
            Run("tap StartPanel");
            Assert.Equal("2", Text("GamePanelCurrent"));
        }

        [Fact]
        public void LevelTextsBuildBothFormatsWithMergedCells()
        {
            // Level 1, "v1" cells: enemies take the round's scheme colour, friends the yellow of slot 10.
            Enter();
            var mats = s.cqpzLevel.materials;
            var obs = Obstacles;
            Assert.Equal(13, obs.Length);
            Assert.Equal(6, obs.Count(o => o.CompareTag("Enemy")));
            // Assert.Same checks that each renderer shares the very material instance from the
            // table, not just an equal colour.
            Assert.All(obs, o => Assert.Same(o.CompareTag("Enemy") ? mats[LevelGenerator.ColorCombIndex] : mats[10], o.GetComponent<MeshRenderer>().sharedMaterial));
            // The platform takes the same colour index as the enemies, but from its own material
            // table.
            Assert.Same(PlatfromColorManage.mInstance.platfromMaterials[LevelGenerator.ColorCombIndex], PlatfromColorManage.mInstance.platfrom.sharedMaterial);
            // Cell (i 1, j 4) and cell (i 4, j 1) differ by 4.29 in x and 4.28 in z, which pins
            // the grid spacing and origin.
            Assert.Equal("-4.29,-9.64", Round(obs.Single(o => o.i == 1 && o.j == 4).transform.position));
            Assert.Equal("0.00,-5.36", Round(obs.Single(o => o.i == 4 && o.j == 1).transform.position));
            // FinishObj lies beyond every obstacle, here at z -1.36.
            Assert.Equal("0.00,-1.36", Round(GameManager.gm.FinishObj.transform.position));
            // Merged cell "2|0141": a 2×2 grid of half-size pieces, "4" left empty, "0" the friend colour.
            var merged = obs.Where(o => o.i == 4 && o.j == 2).ToArray();
            // Three pieces rather than four, because the "4" quarter stays empty. The pieces sit
            // 0.72 apart in x and 0.71 apart in z. Sorting the strings makes the check independent
            // of child order.
            Assert.Equal(new[] { "-0.36,-6.43 Untagged", "0.36,-6.43 Enemy", "0.36,-7.14 Enemy" },
                merged.Select(o => Round(o.transform.position) + " " + o.tag).OrderBy(x => x));
            // The pieces' localScale stays one, so the halving is not done on the piece transform
            // itself.
            Assert.All(merged, o => Assert.Equal(Vector3.one, o.transform.localScale));

            // Level 2, the older row format: materials 0 (friend) and 1 (enemy), scale "AxBxC", rotation.
            Enter(level: 1);
            mats = s.cqpzLevel.materials;
            obs = Obstacles;
            Assert.Equal(12, obs.Length);
            Assert.Equal(6, obs.Count(o => o.CompareTag("Enemy")));
            Assert.All(obs, o => Assert.Same(o.CompareTag("Enemy") ? mats[1] : mats[0], o.GetComponent<MeshRenderer>().sharedMaterial));
            var wide = obs.Single(o => o.i == 2 && o.j == 2);
            // The scale text "2x1x1" lands on the piece's localScale, while the rotation is
            // applied to its parent: 45 degrees about z.
            Assert.Equal(new Vector3(2, 1, 1), wide.transform.localScale);
            Assert.Equal(45f, wide.transform.parent.localEulerAngles.z, 3);
            Assert.Equal("-2.86,-6.79", Round(wide.transform.position));

            // Level 3: a non-uniform sphere becomes prefab 13; a 3×3 merged cell gives 8 pieces.
            Enter(level: 2);
            obs = Obstacles;
            Assert.Equal(21, obs.Length);
            // Each piece's parent is the prefab instance, so the clone name identifies which
            // prefab built it.
            Assert.Equal(2, obs.Count(o => o.transform.parent.name == "Obstacle13(Clone)"));
            Assert.Equal(8, obs.Count(o => o.i == 1 && o.j == 4));
        }

        [Fact]
        public void EveryLevelTextBuildsObstaclesBeforeTheFinishLine()
        {
            Enter();
            // The saved level stops at MaxLevel (0-based), so the last level is MaxLevel + 1.
            for (int level = 1; level <= GameDataManage.MaxLevel + 1; level++)
            {
                // CreateLevel takes a 1-based number and rebuilds in place without reloading the
                // scene. One frame lets the build settle before positions are read.
                s.cqpzLevel.CreateLevel(level);
                Host.Frame();
                float player = s.cqpzPlayer.transform.position.z, finish = GameManager.gm.FinishObj.transform.position.z;
                // The message carries the level number, so a failing layout is reported by level.
                Assert.True(Obstacles.Length > 0 && finish > player, "level " + level);
                // InRange is inclusive: every piece must lie between the player's start z and the
                // finish z.
                Assert.All(Obstacles, o => Assert.InRange(o.transform.position.z, player, finish));
            }
        }

        /// <summary>Min and max x of each obstacle over 7 s (longer than a swing), and whether y and z stayed put.</summary>
        (float min, float max, bool flat)[] Swing(Obstacle[] obs)
        {
            // Min starts at 99 and max at -99, so the first frame's x replaces both.
            var r = obs.Select(o => (min: 99f, max: -99f, flat: true)).ToArray();
            var start = obs.Select(o => o.transform.position).ToArray();
            // 420 frames make the 7 s of the summary, at 60 frames a second.
            for (int f = 0; f < 420; f++)
            {
                Host.Frame();
                for (int k = 0; k < obs.Length; k++)
                {
                    var p = obs[k].transform.position;
                    // flat stays true only if y and z equal their starting values exactly on every
                    // frame; one drift clears it for good.
                    r[k] = (Math.Min(r[k].min, p.x), Math.Max(r[k].max, p.x), r[k].flat && p.y == start[k].y && p.z == start[k].z);
                }
            }
            return r;
        }

        [Fact]
        public void MovingObstaclesSwingAroundTheirCell()
        {
            // Level 1: "@0|0|0|10|0|2|…": speed 10 along x (0.83 units), boomerang 2, line pattern 0.
            Enter();
            // The other obstacles' positions are recorded first, so the check below shows that
            // only the mover changed.
            var still = Obstacles.Where(o => o.j != 3).ToArray();
            var before = still.Select(o => o.transform.position).ToArray();
            var m = Swing(new[] { Obstacles.Single(o => o.j == 3) })[0];
            // The ratio is 0.083 units of reach per unit of speed: 10 gives 0.83, 12 gives 1 and
            // 15 gives 1.245, either side of the cell.
            Assert.InRange(m.min, -0.84f, -0.81f);
            Assert.InRange(m.max, 0.81f, 0.84f);
            Assert.True(m.flat);
            Assert.Equal(before, still.Select(o => o.transform.position));

            // Level 2, older format "@0@0@10@0@2@0" through SetMotionElements; level 3, pattern 2 after an
            // entry time of 1 s at speed 15 (1.245 units) around column 3 (x -1.43).
            Enter(level: 1);
            m = Swing(new[] { Obstacles.Single(o => o.j == 3) })[0];
            // Only the width is checked, about 1.65, which is twice the 0.83 reach of speed 10.
            Assert.InRange(m.max - m.min, 1.62f, 1.68f);
            Enter(level: 2);
            m = Swing(new[] { Obstacles.Single(o => o.i == 3 && o.j == 3) })[0];
            // Centred on -1.43 with a reach of 1.245, the swing spans -2.675 to -0.185.
            Assert.InRange(m.min, -2.68f, -2.66f);
            Assert.InRange(m.max, -0.2f, -0.18f);
            Assert.True(m.flat);

            // Level 100, the rectangle pattern 1 at speed 12 (1 unit) around its cell; a vertical
            // direction swings in depth by the same 0.083 a unit of speed.
            Enter(level: GameDataManage.MaxLevel);
            var o = Obstacles.Single(x => x.j == 2);
            m = Swing(new[] { o })[0];
            // Speed 12 reaches 1 unit each side, so the width is about 2.
            Assert.InRange(m.max - m.min, 1.97f, 2.01f);
            Assert.True(m.flat);
            // setSpeedVector(10, 0, 90) re-aims the obstacle vertically at speed 10. The loop
            // below measures its travel in z from where it stands now.
            o.setSpeedVector(10, 0, 90);
            float z = o.transform.position.z, far = 0;
            // Host.Frame runs in the loop's step, so each reading follows a frame, and far keeps
            // the largest distance from the starting z.
            for (int f = 0; f < 420; f++, Host.Frame()) far = Math.Max(far, Math.Abs(o.transform.position.z - z));
            // 10 × 0.083 = 0.83, the same reach as along x.
            Assert.InRange(far, 0.81f, 0.84f);
        }

        /// <summary>
        /// Codes are judged by prefix and length. A pays 10 and B pays 20, each prefix only once,
        /// so the later A and B codes get the already-used tip. A short code or the unknown prefix
        /// C gets the error tip.
        /// </summary>
        [Fact]
        public void GiftPanelCodesPayOncePerPrefix()
        {
            Enter();
            Run("tap ExchangeBtn", "wait 0.5");
            Assert.True(Shown("GiftPanel"));
            // Types into the input, confirms, and returns the result tip. The panel stays open
            // between calls.
            string Redeem(string code)
            {
                Run("type GiftPanelInputField " + code, "tap GiftPanelConfirmBtn");
                return Text("GiftPanelResultTipText");
            }
            Assert.Equal("输入兑换码错误", Redeem("ACQPZ001"));
            Assert.Equal("输入兑换码错误", Redeem("CCQPZ00001"));
            Assert.Equal("10金币解锁成功", Redeem("ACQPZ00001"));
            Assert.Equal("20金币解锁成功", Redeem("BCQPZ12345"));
            Assert.Equal("此兑换码已经解锁过", Redeem("ACQPZ99999"));
            Assert.Equal("此兑换码已经解锁过", Redeem("BCQPZ00002"));
            // 10 from the A code plus 20 from the B code.
            Assert.Equal(30, GameDataManage.GoldCoin);
            Run("tap GiftPanelBackBtn", "wait 0.5");
            Assert.True(Shown("StartPanel"));
            // Going back refreshes the start panel's coin text to the new total of 30.
            Assert.Equal("30", Text("StartPanelGoldCoinText"));
        }

        [Fact]
        public void RatePanelPaysAPendingRewardOnce()
        {
            Enter();
            // HasCommit is saved after the scene starts and before the panel is activated, so the
            // activation sees a pending reward.
            PlayerPrefs.SetInt("HasCommit", 1);
            var rate = s.cqpz.FindChild("RatePanel");
            rate.SetActive(true);
            Run("wait 0.1");
            // Activation alone paid the 10 coins; the second activation below pays nothing more.
            Assert.Equal(10, GameDataManage.GoldCoin);
            Run("tap CancelBtn");
            Assert.True(Shown("StartPanel") && !rate.activeSelf);
            rate.SetActive(true);
            Run("wait 0.1");
            Assert.Equal(10, GameDataManage.GoldCoin);

            // Paid once: confirming again pays nothing.
            Run("tap ConfirmBtn");
            Assert.Equal(10, GameDataManage.GoldCoin);
            Assert.True(RatePanel.HasCommit && RatePanel.HasGetReward);
            Assert.True(Shown("StartPanel") && !rate.activeSelf);
            // Confirming also records an event with id RatePanel.
            Assert.Contains(TJGsa.events, e => e.id == "RatePanel");

            // A first rating pays at once.
            Enter();
            rate = s.cqpz.FindChild("RatePanel");
            rate.SetActive(true);
            Run("wait 0.1", "tap ConfirmBtn");
            Assert.Equal(10, GameDataManage.GoldCoin);
        }

        [Fact]
        public void SkinShopBrowsesBuysAndSelects()
        {
            Enter(coins: 50);
            var skins = PlayerSkinManage.mInstance.skins;
            // Index of the active skin object, or -1 if none is active.
            int ShownSkin() => Array.FindIndex(skins, k => k.activeSelf);
            Run("tap ShopEnterBtn", "wait 0.5");
            Assert.True(Shown("SkinShopPanel") && !Shown("StartPanel"));
            Assert.False(s.cqpzLevel.gameObject.activeSelf);
            // Opening the shop hides the level and turns the player, so its rotation is no longer
            // identity, with the trail emitting.
            Assert.NotEqual(Quaternion.identity, s.cqpzPlayer.transform.rotation);
            Assert.True(PlayerSkinManage.mInstance.trail.emitting);
            // The coin pack button stays hidden on the default empty channel; on huawei, below, it
            // is shown.
            Assert.False(Shown("ProductCoinBtn"));

            // Browsing wraps at both ends: Last from skin 0 goes to 3, and Next from 3 returns to
            // 0.
            Run("tap LastSkinBtn");
            Assert.Equal(3, ShownSkin());
            Run("tap NextSkinBtn");
            Assert.Equal(0, ShownSkin());
            // Skin 0 is owned, so it offers the use button; skin 1 is not, so it offers unlock.
            Assert.True(Shown("SelectUseBtn") && !Shown("SelectUnLockBtn"));
            Run("tap NextSkinBtn");
            Assert.Equal(1, ShownSkin());
            Assert.True(Shown("SelectUnLockBtn") && !Shown("SelectUseBtn"));

            // With 50 coins the unlock is refused with a toast on the console, and the skin stays
            // locked.
            Run("tap SelectUnLockBtn");
            Assert.Contains("toast: 金币不足", log.ToString());
            Assert.False(GameDataManage.CheckHasSkin(1));
            GameDataManage.GoldCoin = 150;
            // Setting GoldCoin updates the shop's coin text at once.
            Assert.Equal("150", Text("SkinShopPanelCoinText"));
            // At 150 the unlock costs 100, leaving 50. It also selects skin 1 and closes the shop,
            // with the level shown again.
            Run("tap SelectUnLockBtn", "wait 0.1");
            Assert.True(GameDataManage.CheckHasSkin(1));
            Assert.Equal(1, GameDataManage.GetCurrentSelectSkin());
            Assert.Equal(50, GameDataManage.GoldCoin);
            Assert.True(Shown("StartPanel") && !Shown("SkinShopPanel"));
            Assert.True(s.cqpzLevel.gameObject.activeSelf);
            Assert.Equal(1, ShownSkin());

            // An owned skin is selected for nothing; on huawei the coin pack goes through billing, unpaid.
            TJApp.channel = "huawei";
            Run("tap ShopEnterBtn", "wait 0.5", "tap LastSkinBtn", "tap SelectUseBtn", "wait 0.1");
            Assert.Equal(0, GameDataManage.GetCurrentSelectSkin());
            Assert.Equal(0, ShownSkin());
            Run("tap ShopEnterBtn", "wait 0.5", "tap ProductCoinBtn");
            // TJIap.paid is false by default, so billing reports unpaid, the purchase fails with a
            // toast, and coins stay at 50.
            Assert.Contains("billing: unpaid 一元金币", log.ToString());
            Assert.Contains("toast: 购买失败", log.ToString());
            Assert.Equal(50, GameDataManage.GoldCoin);
        }

        [Fact]
        public void GameDataAndSoundSwitchRules()
        {
            Enter();
            Assert.False(GameDataManage.CheckHasSkin(2));
            GameDataManage.SetCurrentSelectSkin(2);
            // Selecting a skin that is not owned is ignored, leaving skin 0.
            Assert.Equal(0, GameDataManage.GetCurrentSelectSkin());
            GameDataManage.UnlockSkin(2);
            GameDataManage.SetCurrentSelectSkin(2);
            Assert.Equal(2, GameDataManage.GetCurrentSelectSkin());
            // Only the accepted selection records a CurrentSelectSkin event.
            Assert.Single(TJGsa.events, e => e.id.StartsWith("CurrentSelectSkin"));

            var music = AudioManager.mInstance.audioSources[0];
            // The music is started by hand so the switch's effect on playback can be seen.
            music.Play();
            Run("tap SoundBtn");
            // One tap turns the sound off, stops the playing source and swaps the icons; a second
            // tap turns it back on.
            Assert.False(AudioManager.SoundSwitch || music.isPlaying);
            Assert.True(Shown("MusicOffImg") && !Shown("MusicONImg"));
            Run("tap SoundBtn");
            Assert.True(AudioManager.SoundSwitch && Shown("MusicONImg") && !Shown("MusicOffImg"));
        }

        [Fact]
        public void GameReviePanelCountsDownRevivesForCoinsOrRestarts()
        {
            Enter(coins: 60);
            Run("tap StartPanel");
            var panel = s.cqpz.FindChild("GameReviePanel");
            panel.SetActive(true);
            Run("wait 0.1");
            // When opened it shows the level label, a countdown from 9 and the 60 saved coins. The
            // ad and restart buttons start hidden.
            Assert.Equal(new[] { "第 1 关", "9", "60" }, new[] { Text("LevelText"), Text("CountdownText"), Text("GoldCoinText") });
            Assert.False(Shown("ReviveBtn") || Shown("RestartBtn"));
            Run("wait 3.1");
            // The countdown goes down in whole seconds, 9 − 3 = 6, and RestartBtn appears by then.
            Assert.Equal("6", Text("CountdownText"));
            Assert.True(Shown("RestartBtn"));

            // The coin revive costs 50 (60 to 10). It closes the panel, spends this round's
            // revive, and starts the revive period with its effect.
            Run("tap CoinReviveBtn");
            Assert.Equal(10, GameDataManage.GoldCoin);
            Assert.True(Shown("GamePanel") && !panel.activeSelf);
            Assert.False(GameManager.mCanGameRevive);
            Assert.True(GameManager.gm.boolGameReviving && Shown("ReviveEffect"));
            // The revive period ends within 2.6 s, clearing both the flag and the effect.
            Run("wait 2.6");
            Assert.False(GameManager.gm.boolGameReviving || Shown("ReviveEffect"));

            // Too few coins; the ad button with ads on, and no ad; then the countdown runs out.
            TJCfg.adOpen = true;
            panel.SetActive(true);
            // With 10 coins the coin revive is refused. With ads switched on but no ad loaded, the
            // ad revive is refused too. Coins stay at 10.
            Run("tap CoinReviveBtn", "tap ReviveBtn");
            Assert.Contains("toast: 金币不足", log.ToString());
            Assert.Contains("toast: 暂无广告，请稍后尝试", log.ToString());
            Assert.Equal(10, GameDataManage.GoldCoin);
            // 9.3 s covers the whole count from 9. Running out returns to the start panel with the
            // player back at z -14.
            Run("wait 9.3");
            Assert.True(Shown("StartPanel") && !panel.activeSelf);
            Assert.Equal(-14f, s.cqpzPlayer.transform.position.z);

            panel.SetActive(true);
            // RestartBtn, shown after 3 s, returns to the start panel at once.
            Run("wait 3.1", "tap RestartBtn", "wait 0.3");
            Assert.True(Shown("StartPanel") && !panel.activeSelf);
        }

        [Fact]
        public void PassAllLevelPanelReplaysOrResetsTheLevels()
        {
            Enter(level: 2);
            var panel = s.cqpz.FindChild("PassAllLevelPanel");
            panel.SetActive(true);
            // PlayAgain keeps saved level 2 and rebuilds its 21 obstacles.
            Run("wait 0.1", "tap PlayAgain");
            Assert.Equal(2, GameManager.GetCurLevel());
            Assert.Equal(21, Obstacles.Length);
            Assert.True(Shown("StartPanel") && !panel.activeSelf);

            panel.SetActive(true);
            // ResetAllLevel sets the saved level to 0 and builds level 1's 13 obstacles.
            Run("wait 0.1", "tap ResetAllLevel");
            Assert.Equal(0, GameManager.GetCurLevel());
            Assert.Equal(13, Obstacles.Length);
            Assert.True(Shown("StartPanel") && !panel.activeSelf);
        }

        [Fact]
        public void HubReviveAndGameOverButtonsInCqpz()
        {
            // A lost round (revive timed out): Restart rebuilds the same level.
            Enter();
            Run("tap StartPanel", "wait 0.5");
            Touch(Enemy);
            Assert.True(s.reviveUI.gameObject.activeSelf);
            // Leaving the revive UI for 6 s lets it time out into the hub's fail screen.
            Run("wait 6");
            Assert.True(s.gameOverUI.LevelFail.activeInHierarchy);
            // Restart keeps level 0, rebuilds it, and returns to the mode's start panel.
            Run("tap Restart", "wait 1");
            Assert.True(Shown("StartPanel"));
            Assert.Equal(0, GameManager.GetCurLevel());
            Assert.Equal(-14f, s.cqpzPlayer.transform.position.z);

            // One revive a round; hits while reviving do not count; a second enemy ends the round.
            JZGameCtrl.Coin = 10;
            Run("tap StartPanel");
            Touch(Enemy);
            Run("tap CoinContinue", "wait 0.5");
            // This contact falls inside the revive period, so neither the revive UI nor the
            // game-over UI opens.
            Touch(Enemy);
            Assert.False(s.reviveUI.gameObject.activeSelf || s.gameOverUI.gameObject.activeSelf);
            Run("wait 2.5");
            // After 2.5 s the revive period is over and this round's revive is spent, so the next
            // enemy leads straight to LevelFail.
            Touch(Enemy);
            Run("wait 0.5");
            Assert.False(s.reviveUI.gameObject.activeSelf);
            Assert.True(s.gameOverUI.LevelFail.activeInHierarchy);
            // MainMenu leaves the mode: the level stays 0 and s.cqpz is deactivated.
            Run("tap MainMenu", "wait 1");
            Assert.Equal(0, GameManager.GetCurLevel());
            Assert.False(s.cqpz.activeSelf);

            // A won round: GetDiamind goes to the main menu, which keeps the advance and builds the next level.
            Run("tap StartCQPZMode", "wait 1", "tap StartPanel", "hit Player FinishObj", "wait 1", "tap GetDiamind", "wait 1");
            Assert.Equal(1, GameManager.GetCurLevel());
            // 12 obstacles is level 2's count, so the next level was built although the mode is
            // closed.
            Assert.Equal(12, Obstacles.Length);
            Assert.False(s.cqpz.activeSelf || Shown("StartPanel"));
        }
    }
}

/*
 * Drives the lormelix mode end to end through scripted input, then asserts on the scene's live
 * objects, static GameController values and PlayerPrefs. Every test begins with Play, usually
 * through Enter, which also taps into the mode, or StartRound, which also taps SetGame. The
 * helpers read panel visibility from the UISingleton instances, invoke named buttons directly, or
 * feed swipes as press, drag and release commands followed by a wait. Static state such as LEVEL,
 * Coins, gameTimes and TJAds.hasAd carries across steps, so tests that set it reset it before the
 * steps that depend on it.
 */
using System;
using System.Globalization;
using System.Linq;
using lormelix;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Xunit;

namespace Tests
{
    /// <summary>The lormelix (解谜) mode, played through the hub scene.</summary>
    public class LormelixTests : GameTest
    {
        /// <summary>Loads the scene, lets it start and enters the mode (its title open).</summary>
        void Enter()
        {
            Play();
            // Tests assert that the mode's Title panel is open right after this, so the one-second
            // wait has to cover the switch into the mode.
            Run("tap StartLormelixMode", "wait 1");
        }

        /// <summary>Enters the mode and starts a round.</summary>
        void StartRound()
        {
            Enter();
            // The round's countdown starts here, so every later wait in a test eats into it.
            Run("tap SetGame");
        }

        /// <summary>
        /// Uses activeSelf, so this reports the panel object's own flag and ignores whether a
        /// parent is inactive.
        /// </summary>
        static bool Open<T>() where T : UISingleton<T> { return UISingleton<T>.instance.gameObject.activeSelf; }

        /// <summary>Clicks the button of that name on a panel (names repeat across panels).</summary>
        static void Click(Component panel, string name)
        {
            // First throws when no button of that name is found, so a renamed button fails the
            // test at this line. GetComponentsInChildren without includeInactive skips buttons on
            // inactive objects. Invoking onClick runs the listeners directly, with no pointer
            // event or interactable check, and the frame that follows lets the panel react before
            // the caller asserts.
            panel.GetComponentsInChildren<Button>().First(b => b.name == name).onClick.Invoke();
            Host.Frame();
        }

        /// <summary>
        /// The swipe checks compare this against a captured start, so each cell of movement shows
        /// up as a unit vector offset.
        /// </summary>
        Vector3 PlayerAt => s.lormelixCtrl.playerController.transform.position;

        /// <summary>A swipe from (x0, y0) to (x1, y1) in screen pixels, then time for the move.</summary>
        void Swipe(int x0, int y0, int x1, int y1) => Run($"press {x0} {y0}", $"drag {x1} {y1}", "release", "wait 0.5");

        [Fact]
        public void RoundCountsDownToReviveThenLoss()
        {
            // Before SetGame the player is expected to stay put under a full-length swipe.
            Enter();
            Assert.True(Open<Title>());
            Assert.Equal("(第 1 关)", s.lormelixCtrl.menuLevelText.text);
            var start = PlayerAt;
            Swipe(300, 960, 700, 960);
            Assert.Equal(start, PlayerAt);
            Run("tap SetGame");
            Assert.True(Open<Game>());
            Assert.False(Open<Title>());
            Assert.True(s.lormelixCtrl.playerController.isStart);
            Assert.Equal("关卡 1", s.lormelixCtrl.gameLevelText.text);

            // One cell a swipe, along its main axis; a short touch or a swipe during a move does nothing.
            Swipe(300, 960, 700, 1000);
            Assert.Equal(start + Vector3.right, PlayerAt);
            Swipe(500, 900, 520, 500);
            Assert.Equal(start + Vector3.right + Vector3.back, PlayerAt);
            Swipe(500, 500, 530, 510);
            Run("press 700", "drag 300", "release", "press 700", "drag 300", "release", "wait 0.5");
            Assert.Equal(start + Vector3.back, PlayerAt);

            // About ten seconds without finishing is expected to end the countdown, raise the
            // revive offer and stop input.
            Run("wait 10.1");
            Assert.True(s.reviveUI.gameObject.activeSelf);
            Assert.False(s.lormelixCtrl.playerController.isStart);
            // The revive offer then has six seconds before it closes on its own and the round
            // counts as a fail with a reward of +5.
            Run("wait 6");
            Assert.False(s.reviveUI.gameObject.activeSelf);
            Assert.False(Open<Game>());
            Assert.True(s.gameOverUI.gameObject.activeSelf);
            Assert.True(s.gameOverUI.LevelFail.activeSelf);
            Assert.Equal("+5", s.gameOverUI.getDiamind.text);
            // Compared with exact float equality, so the total has to come out as exactly 20.
            Assert.Equal(20f, lormelix.GameController.totalTime);
        }

        [Fact]
        public void LevelComplete_AdvancesLevelFirst_ThenNextLevelSpawnsIt()
        {
            StartRound();
            // Events are cleared so that index 0 below is the first event logged after this point.
            TJGsa.events.Clear();
            Run("wait 2", "hit LormelixPlayer Finish");
            // Finishing level index 0 advances LEVEL to 1 before anything else reads it. The event
            // id and endLevelText both use the new value.
            Assert.Equal(1, lormelix.GameController.LEVEL);
            Assert.Equal("level1", TJGsa.events[0].id);
            Assert.Equal("1", s.lormelixCtrl.endLevelText.text);
            Assert.Equal(s.lormelixCtrl.playerController.playerMeshRenderer.material.color, s.lormelixCtrl.endBGImage.color);
            Assert.All(s.lormelixCtrl.levelCompleteParticles, p => Assert.True(p.isPlaying));
            Assert.False(Open<Game>());
            Assert.True(s.gameOverUI.LevelPass.activeSelf);
            Assert.True(s.gameOverUI.nextBtn.gameObject.activeSelf);
            // The last argument is a precision of one decimal place, not a tolerance.
            Assert.Equal(3f, lormelix.GameController.totalTime, 1);
            // A second Finish hit must not advance LEVEL again, and swipes after the finish must
            // not move the player.
            Run("hit LormelixPlayer Finish");
            Assert.Equal(1, lormelix.GameController.LEVEL);
            var at = PlayerAt;
            Swipe(300, 960, 700, 960);
            Assert.Equal(at, PlayerAt);

            // The mode's own NextLevel (Finish) replays at once on the next level.
            var levels = s.lormelixCtrl.levelManager.transform;
            // A non-trivial count is planted so the reset to 0 or 1 on the next level can be seen.
            s.lormelixCtrl.playerController.trailRenderer.positionCount = 9;
            lormelix.UIManager.instance.Open<Finish>();
            Click(Finish.instance, "NextLevel");
            Assert.False(Open<Finish>());
            Assert.True(Open<Game>());
            // LEVEL 1 is shown as 关卡 2, so the label is the zero-based index plus one. The old
            // level must be gone, leaving a single child built from the second prefab.
            Assert.Equal("关卡 2", s.lormelixCtrl.gameLevelText.text);
            Assert.Equal(1, levels.childCount);
            Assert.StartsWith("LormelixLevel2", levels.GetChild(0).name);
            Assert.InRange(s.lormelixCtrl.playerController.trailRenderer.positionCount, 0, 1);
            // This differs from the starting (0, 16, -7) in the camera test, so the camera is
            // expected to be reconfigured for each spawned level.
            Assert.Equal(new Vector3(0, 18, -8), s.lormelixCtrl.levelManager.cameraController.transform.position);

            // The list wraps: level index 3 of three prefabs is the first again.
            lormelix.GameController.LEVEL = 3;
            // Worked wrap: index 3 with three prefabs gives 3 mod 3 = 0, so the first prefab,
            // LormelixLevel1, is spawned.
            s.lormelixCtrl.levelManager.SpawnNextLevel();
            Host.Frame();
            Assert.StartsWith("LormelixLevel1", levels.GetChild(0).name);
        }

        [Fact]
        public void LosePanel_SetGameAndEndToHome()
        {
            StartRound();
            // Game is closed and Lose opened by hand, so the panel's buttons can be checked
            // without playing a round out.
            lormelix.UIManager.instance.Close<Game>();
            lormelix.UIManager.instance.Open<Lose>();
            Click(Lose.instance, "SetGame");
            Assert.False(Open<Lose>());
            Assert.True(Open<Game>());

            lormelix.UIManager.instance.Open<Lose>();
            TJGsa.events.Clear();
            // Going home is expected to log BackHome, return to the mode's Title panel and clear
            // isStart while keeping exactly one level spawned.
            Click(Lose.instance, "EndToHome");
            Assert.Equal("BackHome", TJGsa.events[0].id);
            Assert.False(Open<Lose>());
            Assert.False(Open<Game>());
            Assert.True(Open<Title>());
            Assert.True(s.lormelixCtrl.playerController.isMoving);
            Assert.False(s.lormelixCtrl.playerController.isStart);
            Assert.Equal(1, s.lormelixCtrl.levelManager.transform.childCount);
        }

        [Fact]
        public void SoundSwitch_FollowsSavedVolume()
        {
            // The callback saves a volume of 0, so the mode opens muted with the off icon showing.
            Play(() => PlayerPrefs.SetInt("Volume", 0));
            Run("tap StartLormelixMode", "wait 1");
            Assert.Equal(0f, AudioListener.volume);
            Assert.True(s.lormelixCtrl.soundOff.activeSelf);
            Assert.False(s.lormelixCtrl.soundOn.activeSelf);

            TJGsa.events.Clear();
            // Each tap flips the saved Volume between 0 and 1, mirrors it into
            // AudioListener.volume and SoundManger, swaps the icons and logs SoundOn or SoundOff.
            Run("tap SoundSwitch");
            Assert.Equal(1, SoundManger.Instance.volume);
            Assert.Equal(1, PlayerPrefs.GetInt("Volume"));
            Assert.Equal(1f, AudioListener.volume);
            Assert.True(s.lormelixCtrl.soundOn.activeSelf);
            Run("tap SoundSwitch");
            Assert.Equal(0, PlayerPrefs.GetInt("Volume"));
            Assert.Equal(0f, AudioListener.volume);
            Assert.False(s.lormelixCtrl.soundOn.activeSelf);
            Assert.Equal(new[] { "SoundOn", "SoundOff" }, TJGsa.events.Select(e => e.id));
            // Two taps in this test give a count of 2.
            Assert.Equal(2, s.lormelixCtrl.soundCount);

            Run("tap SetGame");
            // The volume is 0 again at this point, yet the button clip is still expected to have
            // been played. Muting works through the listener volume, not by skipping clips.
            Assert.Equal("Button", SoundManger.Instance.audioSource.lastPlayed.name);
        }

        [Fact]
        public void FinishPanel_ResultsOffersCoinsSkinTrialAndBackToMain()
        {
            StartRound();
            lormelix.GameController.gameTimes = 0;
            // Killing the slider's tweens stops a running tween from overwriting the planted 0.5
            // before Finish reads it.
            UISingleton<Game>.instance.timeSlider.DOKill();
            UISingleton<Game>.instance.timeSlider.value = 0.5f;
            UISingleton<Game>.instance.currentCoinNum = 3;
            lormelix.UIManager.instance.Close<Game>();
            lormelix.UIManager.instance.Open<Finish>();
            var f = Finish.instance;
            Assert.Equal("3", f.totalCoin.text);
            Assert.Equal("7  S", f.totalTime.text);
            Assert.True(f.trySkinPanel.activeSelf);
            Assert.True(f.rate.activeSelf);
            // The first Finish with gameTimes at 0 shows both the skin-trial offer and the rate
            // prompt, and saves the PushTry key.
            Assert.True(PlayerPrefs.HasKey("PushTry"));

            // Within five minutes neither offer shows again; the third finished round resets the count.
            f.trySkinPanel.SetActive(false);
            f.rate.SetActive(false);
            lormelix.UIManager.instance.Close<Finish>();
            lormelix.UIManager.instance.Open<Finish>();
            Assert.False(f.trySkinPanel.activeSelf);
            Assert.False(f.rate.activeSelf);
            lormelix.UIManager.instance.Close<Finish>();
            lormelix.UIManager.instance.Open<Finish>();
            // Each opening of Finish adds one, so the third opening in this test reaches 3.
            Assert.Equal(3, lormelix.GameController.gameTimes);
            Run("wait 0.6");
            // The reset to 0 is expected only after a short delay, not at the moment the panel
            // opens.
            Assert.Equal(0, lormelix.GameController.gameTimes);

            var burst = f.coinEffect.GetComponent<ParticleSystem>();
            // With no ad available the click changes nothing. With hasAd set it pays 100 coins and
            // plays the burst. hasAd is cleared right after, so later steps run without ads.
            Click(f, "FreeCoin");
            Assert.Equal(0, lormelix.GameController.Coins);
            Assert.False(burst.isPlaying);
            TJAds.hasAd = true;
            Click(f, "FreeCoin");
            TJAds.hasAd = false;
            Assert.Equal(100, lormelix.GameController.Coins);
            Assert.True(burst.isPlaying);

            // The player shows the current skin; a trial under five minutes old is kept, an older one
            // falls back to skin 0.
            var player = s.lormelixCtrl.playerController.gameObject;
            var skins = s.lormelixCtrl.playerController.skinRoot.transform;
            lormelix.GameController.CurrentSkin = 1;
            // Turning the player off and on again is expected to re-apply CurrentSkin, leaving
            // only child 1 of the skin root active.
            player.SetActive(false);
            player.SetActive(true);
            Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => skins.GetChild(i).gameObject.activeSelf));
            PlayerPrefs.SetString("TrySkin_1", DateTime.Now.AddMinutes(-4).ToString());
            // A trial saved 4 minutes ago is kept. One saved 6 minutes ago drops back to skin 0,
            // deletes its key and switches the shown skin to child 0.
            Click(f, "CheckTrySkin");
            Assert.Equal(1, lormelix.GameController.CurrentSkin);
            PlayerPrefs.SetString("TrySkin_1", DateTime.Now.AddMinutes(-6).ToString());
            Click(f, "CheckTrySkin");
            Assert.Equal(0, lormelix.GameController.CurrentSkin);
            Assert.False(PlayerPrefs.HasKey("TrySkin_1"));
            Assert.Equal(new[] { true, false, false }, Enumerable.Range(0, 3).Select(i => skins.GetChild(i).gameObject.activeSelf));

            Click(f, "BackToMain");
            Assert.False(Open<Finish>());
            Assert.True(Open<Title>());
        }

        [Fact]
        public void Revive_CoinAndAdRefillTheCountdown()
        {
            StartRound();
            // Worked cost: 15 coins before CoinContinue and 5 after, so a coin revive costs 10.
            lanrorel.JZGameCtrl.Coin = 15;
            Run("wait 10.1", "tap CoinContinue", "wait 1");
            var game = UISingleton<Game>.instance;
            Assert.Equal(5, lanrorel.JZGameCtrl.Coin);
            Assert.False(s.reviveUI.gameObject.activeSelf);
            Assert.True(game.hasRevive);
            Assert.True(s.lormelixCtrl.playerController.isStart);
            // The range allows for the second that passes in the wait after the revive.
            Assert.InRange(game.timeSlider.value, 0.2f, 0.32f);
            // The refilled third runs out without a second offer: the round is lost.
            Run("wait 4.5");
            Assert.False(s.reviveUI.gameObject.activeSelf);
            Assert.False(Open<Game>());
            Assert.True(s.gameOverUI.LevelFail.activeSelf);

            StartRound();
            TJAds.hasAd = true;
            // The ad revive is expected to refill the slider to near full, well above the coin
            // revive's range.
            Run("wait 10.1", "tap ADContinue");
            TJAds.hasAd = false;
            Run("wait 1");
            game = UISingleton<Game>.instance;
            Assert.False(s.reviveUI.gameObject.activeSelf);
            Assert.True(game.hasRevive);
            Assert.True(s.lormelixCtrl.playerController.isStart);
            Assert.InRange(game.timeSlider.value, 0.85f, 0.97f);
        }

        [Fact]
        public void GameOver_RestartNextLevelAndMainMenuReturnToTheMode()
        {
            StartRound();
            // NextLevel on the game-over panel returns to the mode's title, which now shows the
            // second level.
            Run("hit LormelixPlayer Finish", "wait 1", "tap NextLevel", "wait 1");
            Assert.False(s.gameOverUI.gameObject.activeSelf);
            Assert.True(Open<Title>());
            Assert.Equal("(第 2 关)", s.lormelixCtrl.menuLevelText.text);

            // 16.2 seconds covers the 10.1 until the revive offer plus the 6 it stays up, so the
            // round ends as a fail before Restart is tapped.
            Run("tap SetGame", "wait 16.2", "tap Restart", "wait 1");
            Assert.False(s.gameOverUI.gameObject.activeSelf);
            Assert.True(Open<Title>());

            // MainMenu leaves the mode altogether: both of its panels close and the hub's title UI
            // shows.
            Run("tap SetGame", "wait 16.2", "tap MainMenu", "wait 1");
            Assert.False(s.gameOverUI.gameObject.activeSelf);
            Assert.False(Open<Title>());
            Assert.False(Open<Game>());
            Assert.True(s.titleUI.gameObject.activeSelf);
        }

        [Fact]
        public void AdsTimeManager_CoolDowns()
        {
            Enter();
            var ads = AdsTimeManager.instance;
            // With no saved key the cooldown counts as over. SetTimer starts it.
            Assert.True(ads.CdOver("Rate", 5));
            ads.SetTimer("Rate");
            Assert.False(ads.CdOver("Rate", 5));
            Assert.False(ads.CdSecondOver("Rate", 30));
            // Worked check: a timer 40 seconds old is past a 30-second cooldown but not a 5-minute
            // one. Once a cooldown is found over, its key is deleted.
            PlayerPrefs.SetString("Rate", DateTime.Now.AddSeconds(-40).ToString(CultureInfo.InvariantCulture));
            Assert.False(ads.CdOver("Rate", 5));
            Assert.True(ads.CdSecondOver("Rate", 30));
            Assert.False(PlayerPrefs.HasKey("Rate"));
            PlayerPrefs.SetString("Rate", DateTime.Now.AddMinutes(-6).ToString(CultureInfo.InvariantCulture));
            Assert.True(ads.CdOver("Rate", 5));
            Assert.False(PlayerPrefs.HasKey("Rate"));

            // A timer saved under one locale still reads under another.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // CurrentCulture applies to the whole thread and later tests share it, so the
                // finally block restores it.
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                ads.SetTimer("Rate");
                lormelix.UIManager.instance.Open<Finish>();
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.False(ads.CdOver("Rate", 5));
                Finish.instance.trySkinPanel.SetActive(false);
                Finish.instance.ShowTry();
                // ShowTry is expected to keep the trial panel hidden while the fresh en-US timer
                // is read under de-DE.
                Assert.False(Finish.instance.trySkinPanel.activeSelf);
            }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void CameraController_StepsFromClosestToFarthest()
        {
            Enter();
            var cam = s.lormelixCtrl.levelManager.cameraController;
            Assert.Equal(new Vector3(0, 16, -7), cam.transform.position);
            // 1 is expected to give closestPos and 16 to give farthestPos.
            cam.ConfigureCamera(1);
            Assert.Equal(cam.closestPos, cam.transform.position);
            cam.ConfigureCamera(16);
            Assert.Equal(cam.farthestPos, cam.transform.position);
        }

        [Fact]
        public void BackgroundManager_ShowsOneAtATime()
        {
            Enter();
            var backs = s.lormelixCtrl.backgroundManager.transform;
            for (int i = 0; i < 6; i++)
            {
                // The check runs before every call, six times in all, so each switch leaves
                // exactly one direct child active.
                Assert.Single(backs.Cast<Transform>(), t => t.gameObject.activeSelf);
                s.lormelixCtrl.backgroundManager.SetRandomBackground();
            }
        }

        [Fact]
        public void CoinData_FollowsCoinsAddedByTheGame()
        {
            StartRound();
            var game = UISingleton<Game>.instance;
            bool done = false;
            // The "+ 5" label shows at once, but Coins is still 0 after 0.3 seconds. Within 0.6
            // seconds the coins are added, the label is hidden and the callback has run.
            game.AddCoin(5, () => done = true);
            Assert.Equal("+ 5", game.addCoin.text);
            Assert.True(game.addCoin.gameObject.activeSelf);
            Run("wait 0.3");
            Assert.Equal(0, lormelix.GameController.Coins);
            Run("wait 0.3");
            Assert.True(done);
            Assert.False(game.addCoin.gameObject.activeSelf);
            Assert.Equal(5, lormelix.GameController.Coins);
            Assert.Equal("5", CoinData.instance.coinText.text);
            // Setting Coins directly, with no AddCoin call, still updates the CoinData text within
            // a frame.
            lormelix.GameController.Coins = 42;
            Host.Frame();
            Assert.Equal("42", CoinData.instance.coinText.text);
        }
    }
}

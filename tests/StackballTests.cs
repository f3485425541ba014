using System.Linq;
using lanrorel;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The stackball mode as the hub runs it: GameChangeManager, BallProject.GameController, Ads.</summary>
    public class StackballTests : GameTest
    {
        /// <summary>Starts the hub (with an ad when ad) at stackball level 3 and opens the mode.</summary>
        void Enter(bool ad = false)
        {
            Play(() =>
            {
                BallProject.GameController.CurrentLevelIndex = 2;
                TJAds.hasAd = ad;
            });
            Run("tap StartStuckBallMode", "wait 0.5");
        }

        GameObject[] Levels() => s.stackball.GetComponentsInChildren<Transform>(true)
            .Where(t => t.name.StartsWith("Level")).Select(t => t.gameObject).ToArray();

        [Fact]
        public void StartRestartNextAndMainMenuBuildAndRemoveTheLevel()
        {
            // With an ad, the hub shows the banner 1 s after its start.
            Enter(ad: true);
            Assert.True(TJAds.bannerShown);
            Assert.True(s.stackball.activeSelf);
            Assert.False(s.mainGame.activeSelf);
            var first = Levels().Single();
            Assert.Equal("Level3", first.name);
            Assert.Equal(5, first.transform.childCount);

            // The black platform breaks the ball; running out the revive countdown ends the round and the
            // screen shows the level.
            Run("hit StackballController Enemy");
            Assert.False(s.stackballCtrl.player.activeSelf);
            Assert.True(s.reviveUI.gameObject.activeSelf);
            Run("wait 6");
            Assert.True(s.gameOverUI.gameObject.activeSelf);
            Assert.Equal("3", s.gameOverUI.levelText.text);
            Run("tap Restart", "wait 1");
            var second = Levels().Single();
            Assert.NotSame(first, second);
            Assert.True(first == null);

            // The base passes the level: the screen shows the next one, which NextLevel builds.
            Run("hit StackballController Finish", "wait 1");
            Assert.Equal("4", s.gameOverUI.levelText.text);
            Run("tap NextLevel", "wait 1");
            Assert.Equal("Level4", Levels().Single().name);
            Assert.True(s.stackballCtrl.player.activeSelf);

            Run("hit StackballController Enemy", "wait 6");
            Run("tap MainMenu", "wait 1");
            Assert.Empty(Levels());
            Assert.False(TJAds.bannerShown);
            Assert.False(s.stackball.activeSelf);
            Assert.True(s.mainGame.activeSelf);
            Assert.True(s.titleUI.gameObject.activeSelf);

            // A new start builds the level again.
            Run("tap StartStuckBallMode", "wait 0.5");
            Assert.Single(Levels());
        }

        [Fact]
        public void CoinReviveBringsTheBallBack()
        {
            Enter();
            JZGameCtrl.Coin = 25;
            Run("hit StackballController Enemy", "wait 0.5", "tap CoinContinue", "wait 1");
            Assert.Equal(15, JZGameCtrl.Coin);
            Assert.True(s.stackballCtrl.player.activeSelf);
            Assert.False(s.reviveUI.gameObject.activeSelf);
            Assert.False(s.gameOverUI.gameObject.activeSelf);
            Assert.Single(Levels());
        }
    }
}

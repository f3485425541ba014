using System.Linq;
using lanrorel;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The stackball mode as the hub runs it: GameChangeManager, BallProject.GameController, Ads.</summary>
    public class StackballTests : GameTest
    {
        public StackballTests()
        {
            Play(() => BallProject.GameController.CurrentLevelIndex = 2);
            Run("tap StartStuckBallMode", "wait 0.5");
        }

        GameObject[] Levels() => s.stackball.GetComponentsInChildren<Transform>(true)
            .Where(t => t.name.StartsWith("Level")).Select(t => t.gameObject).ToArray();

        [Fact]
        public void Job17_StartRestartNextAndMainMenuBuildAndRemoveTheLevel()
        {
            Assert.True(s.stackball.activeSelf);
            Assert.False(s.mainGame.activeSelf);
            var first = Levels().Single();
            Assert.Equal("Level3", first.name);
            Assert.Equal(5, first.transform.childCount);

            // Running out the revive countdown ends the round; the screen shows the level.
            s.ctrl.OpenRevive();
            Run("wait 6");
            Assert.True(s.gameOverUI.gameObject.activeSelf);
            Assert.Equal("3", s.gameOverUI.levelText.text);
            Run("tap Restart", "wait 1");
            var second = Levels().Single();
            Assert.NotSame(first, second);
            Assert.True(first == null);

            s.ctrl.GameOver(true);
            Run("tap NextLevel", "wait 1");
            Assert.NotSame(second, Levels().Single());

            s.ctrl.GameOver(false);
            MrAdManager.Instance.bannerShown = true;
            Run("tap MainMenu", "wait 1");
            Assert.Empty(Levels());
            Assert.False(MrAdManager.Instance.bannerShown);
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
            JZGameCtrl.Coin = 25;
            s.stackballCtrl.player.SetActive(false);
            s.ctrl.OpenRevive();
            Run("wait 0.5", "tap CoinContinue", "wait 1");
            Assert.Equal(15, JZGameCtrl.Coin);
            Assert.True(s.stackballCtrl.player.activeSelf);
            Assert.False(s.reviveUI.gameObject.activeSelf);
            Assert.False(s.gameOverUI.gameObject.activeSelf);
            Assert.Single(Levels());
        }
    }
}

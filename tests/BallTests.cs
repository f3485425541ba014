/*
 * Plays the ball mode through scripted input and checks what results. Each test calls Start, which
 * loads the scene through Play, taps StartBall and waits. The test then feeds Run commands: press,
 * drag and release the screen, wait, tap a named button, or report the Ball touching a named
 * object, since contacts are delivered as commands and not simulated. It then asserts on the scene
 * objects reached through s, the lines from c.Screen(), PlayerPrefs and the static JZGameCtrl
 * values. Values a test needs from the first frame, such as coins, the level or the skin, are set
 * in Start's setup, which runs before that frame.
 */
using System;
using lanrorel;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The ball mode (lanrorel): a round, its revive, its colours, its game-over buttons and rules.</summary>
    public class BallTests : GameTest
    {
        /// <summary>Loads the scene, runs setup before the first frame, lets it start and taps StartBall.</summary>
        void Start(Action setup = null)
        {
            Play(setup);
            Run("tap StartBall", "wait 1");
        }

        /// <summary>
        /// Screen() is a collection of lines, so this needs a whole line such as "MainUI/Score: 0",
        /// not part of one.
        /// </summary>
        bool Shown(string line) => c.Screen().Contains(line);

        float BallZ => s.ballMove.transform.position.z;

        /// <summary>A tap starts the run; the ball then scores a point and crashes into a ring.</summary>
        void RunIntoRing() => Run("press 540", "release", "wait 2", "hit Ball BallPoint", "hit Ball Ring(Clone)");

        [Fact]
        public void RoundRunsFromStartBallThroughRingsToTheTargetAndGameOver()
        {
            Start();
            Assert.False(Active(s.titleUI));
            Assert.True(Shown("MainUI/GuideText: Tap to start"));
            Assert.True(Shown("MainUI/Score: 0"));
            Run("wait 1");
            Assert.Equal(new Vector3(0, 0.5f, 0), s.ballMove.transform.position);

            Run("press 540");
            // Time of the press; the wait before the target is measured from here, so the steps in
            // between don't shift it.
            float start = Time.time;
            Assert.False(s.mainUI.guide.activeSelf);
            // 80 px a unit within ±3; past the edge a drag back answers at once.
            Run("drag 940", "wait 0.05");
            // 540 to 940 is 400 px, 5 units, held at the edge of 3.
            Assert.Equal(3f, s.ballMove.offsetXTran.localPosition.x);
            Run("drag 140", "drag 220", "release", "wait 0.05");
            // From 3, going to 140 is −800 px or −10 units, held at −3; the 80 px on to 220 add 1,
            // giving −2, so no overshoot has to be undone first.
            Assert.Equal(-2f, s.ballMove.offsetXTran.localPosition.x, 3);
            Assert.True(BallZ > 0);

            Run("wait 1");
            var rings = s.ballMove.tingRoot.GetComponentsInChildren<RingMove>();
            Assert.NotEmpty(rings);
            Assert.All(rings, r => Assert.Equal(3.5f, r.transform.position.y, 3));

            // Level 1: the combo's 4th point is worth 2; a side hit starts the combo again.
            Run("hit Ball BallPoint", "wait 0.5", "hit Ball BallPoint", "wait 0.5", "hit Ball BallPoint", "wait 0.5", "hit Ball BallPoint");
            // 1 + 1 + 1 + 2 = 5 at level 1.
            Assert.True(Shown("MainUI/Score: 5"));
            Assert.True(Shown("MainUI/AddScore: +2"));
            Assert.True(Shown("MainUI/Combo: x4"));
            Run("wait 0.5", "hit Ball Side", "hit Ball BallPoint");
            // 5 + 1 = 6: the point after the side hit pays the base 1.
            Assert.True(Shown("MainUI/Score: 6"));
            Assert.True(Shown("MainUI/AddScore: +1"));
            Assert.DoesNotContain(c.Screen(), l => l.StartsWith("MainUI/Combo"));
            float progress = s.mainUI.progress.fillAmount;
            Assert.InRange(progress, 0.1f, 0.5f);

            // 370 units at 0.37 a step: the 39th jump, at 19.25 s, starts the leap onto the target.
            Run(FormattableString.Invariant($"wait {19.4f - (Time.time - start):F2}"));
            Assert.True(s.ballMove.isEnd);
            Assert.Equal(1f, s.mainUI.progress.fillAmount);
            Run("wait 1.4", "hit Ball BaZi");
            var end = s.mainUI.endScoreText.text.Split(' ');
            // Splits text such as "Ring 2 +200"; int.Parse takes the leading plus of the bonus.
            int ring = int.Parse(end[1]), bonus = int.Parse(end[2]);
            // Level 1 pays 300, 200 or 100 at the target, half the level-2 amounts checked in
            // BaZi_RingsByDistanceAndScoresByLevel.
            Assert.Contains(bonus, new[] { 100, 200, 300 });
            int score = 6 + bonus;
            Assert.True(Shown("MainUI/Score: " + score));

            Run("wait 1");
            Assert.False(Active(s.mainUI));
            Assert.True(Active(s.gameOverUI));
            Assert.True(s.gameOverUI.successRoot.activeSelf);
            Assert.Equal(score.ToString(), s.gameOverUI.curScore.text);
            Assert.Equal(score.ToString(), s.gameOverUI.hightScore.text);
            Assert.Equal("当前完成 100%", s.gameOverUI.progresstext.text);
            // Diamonds by target ring: ring 1 gives 5, ring 2 gives 4, ring 3 gives 3, rings 4 and
            // 5 give 2; entry 0 is never read since rings run from 1.
            Assert.Equal("+" + new[] { 0, 5, 4, 3, 2, 2 }[ring], s.gameOverUI.getDiamind.text);
            // A won round raises the level from 1 to 2; a lost one leaves it, as the time-out test
            // checks.
            Assert.Equal(2, JZGameCtrl.Level);
        }

        [Fact]
        public void RingHitOpensReviveAndACoinReviveResumesTheRun()
        {
            // On 4399 the ad button shows without an ad.
            TJApp.channel = "4399";
            // Exactly the 10 coins the coin revive takes: after it Coin is 0.
            Start(() => PlayerPrefs.SetInt("JZGameCtrlCoin", 10));
            RunIntoRing();
            var ring = s.ballMove.lastRingPrefab;
            Assert.True(Active(s.reviveUI));
            // The ring is hidden at once but only removed when the run resumes.
            Assert.False(ring.GetComponent<MeshRenderer>().enabled);
            float z = BallZ;
            Run("wait 1");
            // The ball holds still while the revive panel is open.
            Assert.Equal(z, BallZ);
            // The timer drains about 0.2 a second: 0.8 after 1 s, 0.6 a second later, so it runs
            // out near 5 s, between the 4.5 s and 6 s checks of the time-out test.
            Assert.InRange(s.reviveUI.image.fillAmount, 0.78f, 0.81f);

            Run("tap ADContinue", "wait 1");
            Assert.Contains("ad: no ad", log.ToString());
            // The ad button without an ad leaves the countdown running.
            Assert.InRange(s.reviveUI.image.fillAmount, 0.58f, 0.61f);

            Run("tap CoinContinue", "wait 0.5");
            Assert.False(Active(s.reviveUI));
            Assert.Equal(0, JZGameCtrl.Coin);
            // Goes through the engine's == so a destroyed ring counts as null; Assert.Null would
            // still see the object.
            Assert.True(ring == null);
            Run("wait 0.5");
            Assert.True(BallZ > z);

            // The one revive is used: the next ring ends the round.
            Run("hit Ball Ring(Clone)", "wait 0.5");
            Assert.False(Active(s.reviveUI));
            Assert.True(Active(s.gameOverUI));
            Assert.True(s.gameOverUI.failedRoot.activeSelf);
        }

        [Fact]
        public void BallRevive_CancelOrTimeOutCrashesTheBallAndEndsTheRound()
        {
            Start();
            RunIntoRing();
            // 2.1 s after the ring hit, Cancle ends the round before the countdown would.
            Run("wait 2.1", "tap Cancle", "wait 1");
            Assert.True(s.ballMove.EndEff.activeSelf);
            Assert.False(s.ballMove._Object.activeSelf);
            Assert.True(Active(s.gameOverUI));
            Assert.True(s.gameOverUI.failedRoot.activeSelf);
            Assert.False(s.gameOverUI.nextBtn.gameObject.activeSelf);
            // RunIntoRing scores its one BallPoint before the ring.
            Assert.Equal("1", s.gameOverUI.curScore.text);
            // The percentage is truncated: a fill of 0.237 shows 23%.
            Assert.Equal("当前完成 " + (int)(s.mainUI.progress.fillAmount * 100) + "%", s.gameOverUI.progresstext.text);
            // The lost round's score is reported, then cleared.
            Assert.Equal(0, s.ballMove.Score);
            Assert.Equal(1, JZGameCtrl.Level);

            // A second round in the same test; Level is still 1 after the loss.
            Start();
            RunIntoRing();
            Run("wait 4.5");
            Assert.True(Active(s.reviveUI));
            // Rings placed while the ball waits still go to their own jumps: 9.25 apart from 4.625.
            foreach (var r in s.ballMove.tingRoot.GetComponentsInChildren<RingMove>())
            {
                // A ring at z 23.125 gives (23.125 − 4.625) / 9.25 = 2; anything off that grid or
                // before the second jump fails.
                float jump = (r.transform.position.z - 4.625f) / 9.25f;
                Assert.True(jump >= 2 && Math.Abs(jump - Math.Round(jump)) < 0.01, "ring at " + r.transform.position);
            }
            Run("wait 1.5");
            Assert.False(Active(s.reviveUI));
            Assert.True(Active(s.gameOverUI));
            Assert.True(s.gameOverUI.failedRoot.activeSelf);
        }

        [Fact]
        public void EachNewRoundHasNewBallAndRoadColoursNeverThePrevious()
        {
            Start();
            var cm = s.colorManager;
            Color ball = s.ballMove._Object.GetComponentInChildren<MeshRenderer>().material.color, road = cm.roadMat.color;
            Assert.Contains(ball, cm.ballcolors);
            Assert.Contains(road, cm.roadColors);

            // Wins level 1 with the same timings as the round test, then taps NextLevel.
            Run("press 540", "release", "wait 19.4", "wait 1.4", "hit Ball BaZi", "wait 1", "tap NextLevel", "wait 1");
            Assert.True(Active(s.mainUI));
            Assert.Equal(2, s.ballMove.level);
            Color ball2 = s.ballMove._Object.GetComponentInChildren<MeshRenderer>().material.color;
            Assert.Contains(ball2, cm.ballcolors);
            Assert.NotEqual(ball, ball2);
            Assert.NotEqual(road, cm.roadMat.color);
            // The target's material follows the new road colour.
            Assert.Equal(cm.roadMat.color, cm.endMat.color);

            // Calls RandomColor directly to check 20 changes in a row, each unlike the one before.
            for (int i = 0; i < 20; i++)
            {
                ball = cm.ballcolors[cm.lastBallColor];
                road = cm.roadMat.color;
                cm.RandomColor();
                Assert.NotEqual(ball, cm.ballcolors[cm.lastBallColor]);
                Assert.NotEqual(road, cm.roadMat.color);
            }
        }

        [Fact]
        public void BallGameOver_RestartReplaysTheLevelAndMainMenuReturnsToTheTitle()
        {
            Start();
            RunIntoRing();
            Run("wait 2.1", "tap Cancle", "wait 1", "tap Restart", "wait 1");
            Assert.False(Active(s.gameOverUI));
            Assert.True(Active(s.mainUI));
            Assert.True(Shown("MainUI/GuideText: Tap to start"));
            Assert.True(Shown("MainUI/Score: 0"));
            Assert.Equal(0f, s.mainUI.progress.fillAmount);
            Assert.True(s.ballMove._Object.activeSelf);
            Assert.False(s.ballMove.EndEff.activeSelf);
            Assert.Equal(0f, BallZ);
            Assert.Equal(1, s.ballMove.level);
            // Passing true also counts inactive rings, so none is left hidden.
            Assert.Empty(s.ballMove.tingRoot.GetComponentsInChildren<RingMove>(true));

            RunIntoRing();
            Run("wait 2.1", "tap Cancle", "wait 1", "tap MainMenu", "wait 1");
            Assert.False(Active(s.gameOverUI));
            Assert.False(Active(s.mainUI));
            Assert.False(s.ballMode.activeSelf);
            Assert.True(Active(s.titleUI));
        }

        [Fact]
        public void BaZi_RingsByDistanceAndScoresByLevel()
        {
            Start();
            // A bound belongs to the inner ring; past 0.87 is ring 4 again. Rings 2 and 3 pay alike.
            var cases = new (float d, int ring, int score)[]
            {
                (0, 1, 600), (0.13f, 1, 600), (0.2f, 2, 400), (0.4f, 2, 400), (0.5f, 3, 400),
                (0.6f, 4, 200), (0.8f, 5, 200), (0.87f, 5, 200), (2, 4, 200)
            };
            foreach (var k in cases)
            {
                // Level 2 here; hit receives the ring index.
                Assert.Equal(k.score, s.baZi.GetScore(k.d, 2, out int hit));
                Assert.Equal(k.ring, hit);
            }

            // A hit is measured on the target's face (x, y), not in depth; it freezes the target.
            var mid = s.baZi.midPoint.transform.position;
            // Face distance 0.1 despite 5 in depth: ring 1, 600 at level 2.
            Assert.Equal(1, s.baZi.OnHit(mid + new Vector3(0.1f, 0, 5), 2, s.ballMove));
            Assert.Equal(600, s.ballMove.Score);
            Assert.Equal("Ring 1 +600", s.mainUI.endScoreText.text);
            Assert.True(s.baZi.hitEffect.activeSelf);
            // Only the ring-1 hit adds to this task count; the ring-3 hit below leaves it at 1.
            Assert.Equal(1, PlayerPrefs.GetInt("TaskCounthitOn1"));
            // Face distance √(0.3² + 0.4²) = 0.5: ring 3, 400, so the score is 600 + 400 = 1000.
            Assert.Equal(3, s.baZi.OnHit(mid + new Vector3(0.3f, 0.4f, 0), 2, s.ballMove));
            Assert.Equal(1000, s.ballMove.Score);
            Assert.Equal(1, PlayerPrefs.GetInt("TaskCounthitOn1"));
            Run("wait 0.5");
            // The first hit froze the target, so after 0.5 s it has not moved.
            Assert.Equal(mid, s.baZi.midPoint.transform.position);

            // The next map sets it moving again and hides the hit.
            s.ctrl.mapRoot.CreateMap();
            Run("wait 0.5");
            Assert.False(s.baZi.hitEffect.activeSelf);
            Assert.NotEqual(mid.x, s.baZi.midPoint.transform.position.x);
        }

        [Fact]
        public void BallMove_PointScoresGrowWithTheComboUpToFiveTimesTheLevel()
        {
            // Level 2 is set before the first frame so the round uses it.
            Start(() => JZGameCtrl.Level = 2);
            Run("press 540", "release", "wait 2");
            var adds = new string[9];
            for (int i = 0; i < 9; i++)
            {
                Run("hit Ball BallPoint");
                adds[i] = s.mainUI.addText.text;
            }
            // From the 4th point on, each pays 2 × (combo − 2), up to 5 × 2 = 10: 2 + 2 + 2 + 4 +
            // 6 + 8 + 10 + 10 + 10 = 54.
            Assert.Equal(new[] { "+2", "+2", "+2", "+4", "+6", "+8", "+10", "+10", "+10" }, adds);
            Assert.Equal("54", s.mainUI.scoreText.text);
            // The task count takes the round's whole score, 54.
            Assert.Equal(54, PlayerPrefs.GetInt("TaskCountGet700ScoreInNormalMode"));
        }

        [Fact]
        public void SkinChanger_TheEquippedSkinIsTheBallTintedInTheRoundColour()
        {
            // Saved index 29 picks the 30th prefab, Ball30.
            Start(() => PlayerPrefs.SetInt("UsingSkin", 29));
            var changer = s.ballMode.GetComponentInChildren<SkinChanger>();
            Assert.Equal("Ball30(Clone)", changer.lastSkin.name);

            // The saved index is 0-based, the prefabs 1 to 30; a change rebuilds the one ball.
            PlayerPrefs.SetInt("UsingSkin", 4);
            s.skinManager.SkinChanged();
            Run("wait 0.1");
            Assert.Equal("Ball5(Clone)", changer.lastSkin.name);
            // The old skin is gone, leaving one child.
            Assert.Equal(1, changer.transform.childCount);
            var cm = s.colorManager;
            // The new skin gets the ball colour of the current round.
            Assert.Equal(cm.ballcolors[cm.lastBallColor], changer.lastSkin.GetComponentInChildren<MeshRenderer>().material.color);

            PlayerPrefs.SetInt("UsingSkin", 40);
            s.skinManager.SkinChanged();
            // 40 is past the 30 prefabs and gives the last, Ball30, with no wait in between.
            Assert.Equal("Ball30(Clone)", changer.lastSkin.name);
        }
    }
}

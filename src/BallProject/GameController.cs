using lanrorel;
using UnityEngine;

namespace BallProject
{
    /// <summary>
    /// Runs the stackball mode: the saved level and the ball that drops through it.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        public static GameController instance;

        // The ball the player drops through the stack.
        public GameObject player;

        /// <summary>
        /// Saved 0-based; the game-over screen shows CurrentLevelIndex + 1.
        /// </summary>
        public static int CurrentLevelIndex
        {
            get { return PlayerPrefs.GetInt("StackBallLevel", 0); }
            set { PlayerPrefs.SetInt("StackBallLevel", value); }
        }

        private void Awake()
        {
            instance = this;
        }

        // The mode's root is shown when the stackball mode starts, which builds its level.
        private void OnEnable()
        {
            GameChangeManager.ins.SetGameScene();
        }

        /// <summary>
        /// The ball's contacts while it is in play: a platform tagged "Enemy" breaks it (the revive
        /// panel opens), the stack's base, tagged "Finish", passes the level, so NextLevel builds the
        /// next one.
        /// </summary>
        private void OnCollisionEnter(Collision collision)
        {
            if (!player.activeSelf)
            {
                return;
            }
            if (collision.gameObject.CompareTag("Enemy"))
            {
                player.SetActive(false);
                JZGameCtrl.ins.OpenRevive();
            }
            else if (collision.gameObject.CompareTag("Finish"))
            {
                CurrentLevelIndex++;
                JZGameCtrl.ins.GameOver(true);
            }
        }

        /// <summary>
        /// Continues the run after a revive: the ball is back in play.
        /// </summary>
        public void ReviveAdsButton()
        {
            player.SetActive(true);
        }
    }
}

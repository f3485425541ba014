using UnityEngine;
using UnityEngine.UI;

namespace lanrorel
{
    /// <summary>
    /// The ball round's HUD: total score, the last hit's "+add", the combo, the progress bar, the
    /// "tap to start" guide and the target's end score.
    /// </summary>
    public class MainUI : MonoBehaviour
    {
        public BallMove ballMove;
        public Text scoreText;
        public Text addText;
        public Text comboText;
        public Text endScoreText;
        public Image progress;
        public GameObject guide;

        /// <summary>
        /// Shows the HUD for a new round with its guide and arms the ball, so the next tap starts
        /// the run.
        /// </summary>
        public void Open()
        {
            progress.fillAmount = 0;
            endScoreText.gameObject.SetActive(false);
            guide.SetActive(true);
            gameObject.SetActive(true);
            ballMove.StartBall();
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        public void CloseGameGuide()
        {
            guide.SetActive(false);
        }

        /// <summary>
        /// "+add" shows only for a scoring hit, the combo only from 2 hits in a row.
        /// </summary>
        public void ShowScore(int add, int total, int combo)
        {
            scoreText.text = total.ToString();
            addText.text = "+" + add;
            addText.gameObject.SetActive(add > 0);
            comboText.text = "x" + combo;
            comboText.gameObject.SetActive(combo > 1);
        }

        public void UpdateProgress(float fraction)
        {
            progress.fillAmount = fraction;
        }

        public void ShowEndScore(int score, int total, int ring)
        {
            scoreText.text = total.ToString();
            endScoreText.text = "Ring " + ring + " +" + score;
            endScoreText.gameObject.SetActive(true);
        }
    }
}

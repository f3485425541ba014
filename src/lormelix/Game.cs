/*
 * Runs the in-game HUD. On enable it restarts a ten-second linear tween of the slider from 1 to 0.
 * OnSliderValueChanged updates the seconds label, and when the slider reaches zero it opens a
 * revive the first time and ends the game the second time. On disable it turns the slider position
 * into a time total and hands that and the coin count to GameController's statics for the finish
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace lormelix
{
    public class Game : UISingleton<Game>
    {
        public Slider timeSlider;
        public Text timeText;

        public bool hasRevive;
        public int currentCoinNum;
        public Text addCoin;
        protected override void OnEnable()
        {
            timeSlider.DOKill();
            timeSlider.value = 1;
            timeSlider.DOValue(0, 10).SetEase(Ease.Linear);
            currentCoinNum = 0;
            hasRevive = false;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                timeSlider.value = 0.5f;
            }
        }
        public void OnSliderValueChanged()
        {
            // Value 1 shows 11, value 0.35 shows 4 (3.5 truncated to 3, plus 1), and value 0 shows
            // 1.
            timeText.text = ((int)(10 * timeSlider.value) + 1).ToString() ;
            if (timeSlider.value <= 0)
            {
                if (!hasRevive)
                {
                    lanrorel.JZGameCtrl.ins.OpenRevive();
                    hasRevive = true;
                }
                else
                {
                    UIManager.instance.Close<Game>();
                    lanrorel.JZGameCtrl.ins.GameOver(false);
                }
            }
        }

        public void AddCoin(int coinNum, System.Action act = null)
        {
            addCoin.gameObject.SetActive(true);
            addCoin.text = "+ " + coinNum;
            addCoin.transform.DOLocalMoveY(3, 0.5f);
            // Resetting position, visibility and alpha, the optional callback and the coin credit
            // all wait until the half-second fade completes.
            addCoin.DOColor(new Color(1, 1, 1, 0), 0.5f).OnComplete(() =>
            {
                addCoin.transform.localPosition = new Vector3(0, -120, 0);
                addCoin.gameObject.SetActive(false);
                addCoin.color = new Color(1, 1, 1, 1);
                if (act != null)
                {
                    act();
                }
                GameController.Coins += coinNum;
            });
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (hasRevive)
            {
                // With the slider at 0.6 this gives 5 - (9 - 15) = 11, against 15 * 0.4 = 6 in the
                // branch without a revive.
                GameController.totalTime = 5 - (15 * timeSlider.value - 15);
            }
            else
            {
                GameController.totalTime = (15 * (1 - timeSlider.value));

            }
            GameController.totalCoin = currentCoinNum;
            timeSlider.DOKill();
        }
    }
}

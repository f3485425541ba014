/*
 * Drives the level-finished panel. On enable it shows the coin and time totals left by Game, stops
 * the player, may show a skin trial and a rating prompt, and counts finished games. Its buttons
 * call back into GameController to go home or to spawn the next level. FreeCoin grants 100 coins
 * through a reward-ad callback. The skin-trial and rating prompts are each limited to once per
 * five minutes by PlayerPrefs timestamps.
 */
using UnityEngine;
using UnityEngine.UI;

namespace lormelix
{
    public class Finish : UISingleton<Finish>
    {
        public Text totalCoin;
        public Text totalTime;
        public GameObject trySkinPanel;
        public GameObject rate;
        public GameObject coinEffect;
        public GameObject ADBtn;

        /// <summary>
        /// Shows the skin trial at most once per five minutes, using its own "PushTry" key rather
        /// than AdsTimeManager, written and read with the invariant culture as AdsTimeManager does.
        /// </summary>
        public void ShowTry()
        {
            if (PlayerPrefs.HasKey("PushTry"))
            {
                // The new timestamp is written only after a trial is shown, so a skipped call
                // leaves the older time in place.
                if ((System.DateTime.Now - System.Convert.ToDateTime(PlayerPrefs.GetString("PushTry"), System.Globalization.CultureInfo.InvariantCulture)).TotalMinutes < 5)
                {
                    return;
                }
            }
            trySkinPanel.GetComponent<TrySkin>().ShowTry();
            PlayerPrefs.SetString("PushTry", System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public void BackToMain()
        {
            canvas.GetComponent<GameController>().EndToHome();
        }

        protected override void OnEnable()
        {
            totalCoin.text = GameController.totalCoin.ToString() ;
            totalTime.text = ((int)GameController.totalTime).ToString()+ "  S";
            ShowTry();
            canvas.GetComponent<GameController>().playerController.isMoving = true;
            canvas.GetComponent<GameController>().playerController.isStart = false;
            // gameTimes is static and so carries over between levels; at three or more, ShowNormal
            // sets it back to zero half a second later.
            GameController.gameTimes += 1;
            if (GameController.gameTimes >= 3)
            {
                Invoke("ShowNormal", 0.5f);
            }

            // CdOver is true when no Rate timer exists, so the first finish shows the prompt;
            // setting the timer then blocks it until strictly more than five minutes have passed.
            if (AdsTimeManager.instance.CdOver("Rate", 5))
            {
                rate.GetComponent<Rate>().ShowRate();
                AdsTimeManager.instance.SetTimer("Rate");
            }

        }
        public void ShowNormal()
        {
            GameController.gameTimes = 0;
        }
        public void NextLevel()
        {
            canvas.GetComponent<GameController>().SpawnNextLevel();
        }

        public void FreeCoin()
        {
            TJAds.Param param = new TJAds.Param();
            // Coins are added only when the reward callback fires; the no-ad callback only shows a
            // toast.
            param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
            {
                GameController.Coins += 100;
                TJApp.ShowToast("恭喜获得100金币");
                coinEffect.GetComponent<CoinEffect>().PlayEffect();
            });
            param.cbi.Add(VELMENEX.DevKit.EventType.没有广告, () =>
            {
                TJApp.ShowToast("暂无广告");
            });
            TJAds.ShowReward(param);
        }

        public void CheckTrySkin()
        {
            if (PlayerPrefs.HasKey("TrySkin_1"))
            {
                // A trial skin reverts to skin 0 once five or more minutes have passed since
                // TrySkin_1 was stored, and the key is removed so the revert happens once per
                // trial.
                if ((System.DateTime.Now - System.Convert.ToDateTime(PlayerPrefs.GetString("TrySkin_1"))).TotalMinutes >= 5)
                {
                    GameController.CurrentSkin = 0;
                    PlayerPrefs.DeleteKey("TrySkin_1");
                    // Only the child whose index equals CurrentSkin, 0 at this point, stays
                    // active; every other skin child is hidden.
                    for (int i = 0; i < canvas.GetComponent<GameController>().playerController.skinRoot.transform.childCount; i++)
                    {
                        if (i == GameController.CurrentSkin)
                            canvas.GetComponent<GameController>().playerController.skinRoot.transform.GetChild(i).gameObject.SetActive(true);
                        else
                        {
                            canvas.GetComponent<GameController>().playerController.skinRoot.transform.GetChild(i).gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }
}

/*
 * Runs the rating popup. Open fades the popup in and pops the board up; RateUS starts the rating
 * flow through RateApp, rewards 200 coins and a skin, and closes the popup.
 */
using UnityEngine;
using DG.Tweening;
namespace lanrorel
{
    public class RateUsUI : MonoBehaviour
    {

        public Transform Tran_Board;
        public CanvasGroup CG;

        public CoinUnit coinUnit;

        public Transform coinPos;
        public void Open()
        {
            CG.DOKill();
            CG.alpha = 0;
            gameObject.SetActive(true);
            CG.DOFade(1, 0.2f).SetUpdate(true);

            Tran_Board.localScale = Vector3.zero;
            Tran_Board.DOScale(Vector3.one, 0.5f).SetUpdate(true).SetEase(Ease.OutBack);
        }

        public void RateUS()
        {
            RateApp.RateGame();
            coinUnit.AddCoin(200, coinPos.transform.position, 0);
            // The key becomes UnLockSkin24, the same unlock-flag pattern that ShowModle and
            // JZSkinManager use.
            PlayerPrefs.SetInt("UnLockSkin" + 24, 1);
            PlayerPrefs.SetInt("Rate", 1);
            Close();
        }

        public void Close()
        {
            Tran_Board.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
            CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() => {
                gameObject.SetActive(false);
            });
        }

    }
}

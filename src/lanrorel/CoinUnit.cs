/*
 * Adds coins to the shared JZGameCtrl.Coin balance and animates the gain. Copies of coinPrefab fly
 * from a start point to coinTarget, and when the first one lands the text counter rolls up from
 * the old balance to the new one. SyncCoin instead writes the balance straight to the text, for
 * callers that change Coin themselves.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace lanrorel
{
    public class CoinUnit : MonoBehaviour
    {
        public Text coinText;

        public GameObject coinPrefab;


        public GameObject coinTarget;


        public void SyncCoin()
        {
            coinText.text = JZGameCtrl.Coin.ToString();
        }
        public void AddCoin(int _coinCount, Vector3 startPos,float delayTime)
        {

            // The old balance is captured before the add so the counter tween can roll up from it;
            // the balance itself changes at once, so later reads of Coin already see the new
            // total.
            int shownCoin =JZGameCtrl.Coin;

            JZGameCtrl.Coin += _coinCount;

            bool showedAni = false;

            // One flying coin per three coins added, clamped to 1..10: 300 gives 10, 20 gives 6, 2
            // gives 1.
            int count = (int)(_coinCount / 3f);

            if (count > 10)
            {
                count = 10;
            }

            if (count < 1)
            {
                count = 1;
            }

            for (int i = 0; i < count; i++)
            {
                GameObject obj = Instantiate(coinPrefab);
                obj.gameObject.SetActive(true);
                obj.transform.SetParent(transform, false);
                obj.transform.position = startPos;
                obj.GetComponent<RectTransform>().DOMove(coinTarget.transform.position, 0.3f).OnComplete(() =>
                {
                    float delayScaleTime = Random.Range(0.4f, 0.8f);



                    // showedAni is shared by every coin's callback, so only the first coin to land
                    // starts the counter. Its length grows with count: 10 coins give 0.3 + 0.9 =
                    // 1.2 s, after a 0.3 s delay.
                    if (!showedAni)
                    {
                        showedAni = true;

                        


                        DOTween.To(() => shownCoin, x => shownCoin = x, JZGameCtrl.Coin, 0.3f + 0.1f * (count-1)).SetEase(Ease.OutQuart).OnUpdate(()=> {

                            coinText.text = shownCoin.ToString();

                        }).SetDelay(0.3f).OnComplete(()=> {

                            coinText.text =JZGameCtrl.Coin.ToString();
                        });
                    }

                    // Each coin shrinks to half size over a random 0.4 to 0.8 s and is destroyed
                    // when that time ends.
                    obj.transform.DOScale(0.5f, delayScaleTime);
                    Destroy(obj, delayScaleTime);
                }).SetDelay(0.1f * i + delayTime);

            }
        }


        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            
        }
    }
}

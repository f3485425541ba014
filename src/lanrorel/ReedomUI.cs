/*
 * Runs the redeem-code popup. Commit checks the entered text against three code markers. Each
 * marker can be redeemed once, tracked by a PlayerPrefs key of the same name. A valid code grants
 * coins through coinUnit, closes the popup and, in game types with ads, shows an ad; the tip text
 * reports prompts and errors.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace lanrorel
{
    public class ReedomUI : MonoBehaviour
    {

        public InputField reedomInputField;
        public GameObject reedom;
        public Transform reedomTran_Board;
        public CanvasGroup reedomCG;
        public CoinUnit coinUnit;

        public Transform coinFactory;
        public Text tip;
        
        /// <summary>
        /// Resets scale, alpha, tip and input on every open, so a reopened popup starts empty.
        /// </summary>
        public void OpenReedom()
        {

            reedomTran_Board.localScale = Vector3.zero;
            reedomCG.DOKill();
            reedomCG.alpha = 0;
            Tip("请输入兑换码");
            reedomCG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
            reedomTran_Board.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);

           

            reedom.SetActive(true);
            reedomInputField.text = string.Empty;
        }

        public void CloseReedom()
        {
            reedomTran_Board.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
            reedomCG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() => {
                reedom.SetActive(false);
            });
        }

        public void Commit()
        {
            int addCoin = 0;

            // A code is accepted when it contains a marker and the text left after removing that
            // marker parses as an int. Marker plus 123 leaves 123 and succeeds; the bare marker
            // leaves an empty string and fails. The parsed number itself is not used. Text holding
            // two different markers always fails, because the other marker's letters remain.
            string cmd = reedomInputField.text;

            // Set when a marker was already used, so the final branch does not overwrite that tip
            // with the generic error.
            bool reedomed = false;
            if (cmd.Contains("AJZTQ"))
            {
                if (PlayerPrefs.HasKey("AJZTQ"))
                {
                    Tip("同种类型的兑换码只能使用一次哦～");
                    reedomed = true;
                }
                else
                {
                    int coin;
                    if (int.TryParse(cmd.Replace("AJZTQ", ""), out coin))
                    {
                        PlayerPrefs.SetInt("AJZTQ",1);
                        addCoin = 100;
                    }
                    else
                    {
                        Tip("兑换码错误!!!");
                    }
                }
            }

            if (cmd.Contains("BJZTQ"))
            {
                if (PlayerPrefs.HasKey("BJZTQ"))
                {
                    Tip("同种类型的兑换码只能使用一次哦～");
                    reedomed =true;
                }
                else
                {
                    int coin;
                    if (int.TryParse(cmd.Replace("BJZTQ", ""), out coin))
                    {
                        PlayerPrefs.SetInt("BJZTQ", 1);
                        addCoin = 300;
                    }
                    else
                    {
                        Tip("兑换码错误!!!");
                    }
                }
            }

            if (cmd.Contains("CJZTQ"))
            {
                if (PlayerPrefs.HasKey("CJZTQ"))
                {
                    Tip("同种类型的兑换码只能使用一次哦～");
                    reedomed = true;
                }
                else
                {
                    int coin;
                    if (int.TryParse(cmd.Replace("CJZTQ", ""), out coin))
                    {
                        PlayerPrefs.SetInt("CJZTQ", 1);
                        addCoin = 200;
                        // This code also unlocks skin 15 through the UnLockSkin15 key.
                        PlayerPrefs.SetInt("UnLockSkin" + 15, 1);
                    }
                    else
                    {
                        Tip("兑换码错误!!!");
                    }
                }
            }

            // Only a successful branch sets addCoin, so a nonzero value means a code was accepted
            // and its key already stored.
            if(addCoin != 0)
            {
                coinUnit.AddCoin(addCoin, coinFactory.transform.position,0);
                CloseReedom();
                if (JZGameCtrl.ins.gameType == GameType.hasADnoPay || JZGameCtrl.ins.gameType == GameType.hasADhasPay)
                {
                    TJAds.ShowNormal();
                }
            }
            else
            {
                // A failed parse also reaches this branch and sets the same error text again.
                if (!reedomed)
                {
                    Tip("兑换码错误!!!");
                }
            }
        }

        public void Tip(string s)
        {
            tip.text = s;
        }
    }
}

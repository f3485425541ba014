/*
 * Sells diamonds in six price tiers. BuyBtnClick pops the shop panel open, each PayN button passes
 * its price to GetRaward, and GetRaward maps that price to a diamond amount. On Android the
 * diamonds are added only inside the callback that TJIap.Purchase raises for the 发放奖励 event.
 * Platforms outside the explicit iPhone and Android cases add them at once, with no purchase
 * request. Either way the amount goes to GameData.Instance.diamondsNum and plays the diamond
 * effect.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using VELMENEX.DevKit;
using EventType = VELMENEX.DevKit.EventType;

public class HuaWeiPay : MonoBehaviour
{
    public Transform qiandaoPanel;
    public Transform qiandaoBg;
    private void Start()
    {
        
    }

    public void BuyBtnClick()
    {
        SoundControl.Instance.PlaySoundUI("umenucl01");
        Debug.Log("购买钻石按钮");
        // The panel starts at zero scale and grows to 1 over 0.2 s with OutBack, so it overshoots
        // slightly before it settles.
        qiandaoBg.localScale = Vector3.zero;
        qiandaoPanel.gameObject.SetActive(true);
        qiandaoBg.DOScale(1, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            
        });
       
    }
    public void CloseBtn()
    {
        // Hides the panel at once, with no closing animation.
        qiandaoPanel.gameObject.SetActive(false);

    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each PayN handler passes its price. GetRaward maps 6, 30, 68, 128, 328 and 648 to 30, 180,
    /// 420, 960, 2250 and 5700 diamonds.
    /// </summary>
    public void Pay6()
    {
        GetRaward(6);
    }
    public void Pay30()
    {
        GetRaward(30);
    }
    public void Pay68()
    {
        GetRaward(68);
    }
    public void Pay128()
    {
        GetRaward(128);
    }
    public void Pay328()
    {
        GetRaward(328);
    }
    public void Pay648()
    {
        GetRaward(648);
    }

    /// <summary>
    /// Tiers are matched by separate ifs on distinct values, so at most one grant runs for a call,
    /// and any other value grants nothing.
    /// </summary>
    public void GetRaward(int scale)
    {
        //支付
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                {
                    break;
                }
            case RuntimePlatform.Android:
                {
                    if (scale == 6)
                    {
                        // Builds the request with the tier's price and a readable product name,
                        // here 30 diamonds. Nothing is added until the SDK raises 发放奖励 for this
                        // request.
                        var par = new TJIap.Param
                        {
                            product = { price = 6f, name = "30钻石", description = "30钻石" },
                        };
                        par.cbi.Add(EventType.发放奖励, () =>
                        {
                            GameData.Instance.diamondsNum += 30;
                            // Every tier passes 5 to the effect, while the level reward in
                            // GameController passes 2.
                            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 5, Vector3.zero);

                        });
                        // The 不发奖励 event has an empty handler, so that outcome leaves the balance
                        // unchanged.
                        par.cbi.Add(EventType.不发奖励, () =>
                        {
                        });

                        TJIap.Purchase(par);
                    }
                    if (scale == 30)
                    {
                        var par = new TJIap.Param
                        {
                            product = { price = 30, name = "180钻石", description = "180钻石" },
                        };
                        par.cbi.Add(EventType.发放奖励, () =>
                        {
                            GameData.Instance.diamondsNum += 180;
                            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 5, Vector3.zero);

                        });
                        par.cbi.Add(EventType.不发奖励, () =>
                        {
                        });

                        TJIap.Purchase(par);
                    }
                    if (scale == 68)
                    {
                        var par = new TJIap.Param
                        {
                            product = { price = 68f, name = "420钻石", description = "420钻石" },
                        };
                        par.cbi.Add(EventType.发放奖励, () =>
                        {
                            GameData.Instance.diamondsNum += 420;
                            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 5, Vector3.zero);

                        });
                        par.cbi.Add(EventType.不发奖励, () =>
                        {
                        });

                        TJIap.Purchase(par);
                    }
                    if (scale == 128)
                    {
                        var par = new TJIap.Param
                        {
                            product = { price = 128f, name = "960钻石", description = "960钻石" },
                        };
                        par.cbi.Add(EventType.发放奖励, () =>
                        {
                            GameData.Instance.diamondsNum += 960;
                            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 5, Vector3.zero);

                        });
                        par.cbi.Add(EventType.不发奖励, () =>
                        {
                        });

                        TJIap.Purchase(par);
                    }
                    if (scale == 328)
                    {
                        var par = new TJIap.Param
                        {
                            product = { price = 328, name = "2250钻石", description = "2250钻石" },
                        };
                        par.cbi.Add(EventType.发放奖励, () =>
                        {
                            GameData.Instance.diamondsNum += 2250;
                            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 5, Vector3.zero);
                        });
                        par.cbi.Add(EventType.不发奖励, () =>
                        {
                        });

                        TJIap.Purchase(par);
                    }
                    if (scale == 648)
                    {
                        var par = new TJIap.Param
                        {
                            product = { price = 648, name = "5700钻石", description = "5700钻石" },
                        };
                        par.cbi.Add(EventType.发放奖励, () =>
                        {
                            GameData.Instance.diamondsNum += 5700;
                            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 5, Vector3.zero);

                        });
                        par.cbi.Add(EventType.不发奖励, () =>
                        {
                        });

                        TJIap.Purchase(par);
                    }
                    break;
                }
            // Every platform outside the iPhone and Android cases, the editor included, gets the
            // same amounts at once.
            default:
                {
                    if (scale == 6)
                    {
                        GameData.Instance.diamondsNum += 30;
                        CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 5, Vector3.zero);
                    }
                    if (scale == 30)
                    {
                        GameData.Instance.diamondsNum += 180;
                        CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 5, Vector3.zero);
                    }
                    if (scale == 68)
                    {
                        GameData.Instance.diamondsNum += 420;
                        CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 5, Vector3.zero);
                    }
                    if (scale == 128)
                    {
                        GameData.Instance.diamondsNum += 960;
                        CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 5, Vector3.zero);
                    }
                    if (scale == 328)
                    {
                        GameData.Instance.diamondsNum += 2250;
                        CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 5, Vector3.zero);
                    }
                    if (scale == 648)
                    {
                        GameData.Instance.diamondsNum += 5700;
                        CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 5, Vector3.zero);
                    }
                    break;
                }
        }
    }
}

/*
 * Drives the preview and action area for the skin picked in the shop. Show receives the item's
 * index, state and price, remembers them, swaps in the preview model or the gift icon, and turns
 * on the fitting buttons: unlock with coins, try via a rewarded ad, or earn free coins via an ad.
 * UnLock, SHIyong and FreeCoin act on the remembered values, so Show must run first. After a
 * success each of them calls SyncItem, which refreshes the item and clicks it again so this area
 * is rebuilt.
 */
using UnityEngine;
using DG.Tweening;
namespace lanrorel
{
    public class ShowModle : MonoBehaviour
    {
        public GameObject timeLimit;
        public GameObject freeIcon;
        public GameObject unLock;
        public GameObject lastObj;

        public JZSkinManager jZSkinManager;

        public CoinUnit coinUnit;

        public JZShopPanel jZShopPanel;

        public GameObject gift;

        private SkinItem skinItem;
        private int index;
        private int needCoin;
        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        public void Show(int _index,SkinItem.ItemState itemState,int _needCoin,SkinItem _skinItem)
        {

            // showAD decides whether the ad-based buttons appear at all.
            bool showAD = JZGameCtrl.ins.CheckCanShowVedio();

            timeLimit.SetActive(false);
            freeIcon.SetActive(false);
            unLock.SetActive(false);
            gift.SetActive(false);
            index = _index;
            // Only one preview model exists at a time; the previous one is destroyed before the
            // next is made.
            if (lastObj != null)
            {
                Destroy(lastObj);
                lastObj = null;
            }
            skinItem = _skinItem;
            needCoin = _needCoin;
            if (itemState == SkinItem.ItemState._lockBySign || itemState == SkinItem.ItemState._lockByduihuanma || itemState == SkinItem.ItemState._lockByhaoping)
            {
                gift.SetActive(true);
                gift.transform.localScale = Vector3.zero;
                gift.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
                
            }
            else
            {
                // The skin model is shown inside the UI: it is scaled up to 200 and every child is
                // set to layer 5, Unity's built-in UI layer.
                lastObj = Instantiate(jZSkinManager.skins[_index]);
                lastObj.transform.SetParent(transform);
                lastObj.transform.DOScale(Vector3.one *200, 0.2f).SetEase(Ease.OutBack);
                lastObj.transform.localPosition = Vector3.one;
                lastObj.transform.localRotation = Quaternion.identity;
                lastObj.SetLayerRecursively(5);
            }
            // Only the plain locked state gets buttons. With enough coins the unlock button shows;
            // otherwise the free-coins button shows when an ad can play. The try button follows
            // showAD either way. Example: price 500 with 300 coins shows free coins, not unlock.
            if (itemState == SkinItem.ItemState._lock)
            {
                if (JZGameCtrl.Coin >= needCoin)
                {
                    timeLimit.SetActive(showAD);
                    
                    unLock.SetActive(true);
                }
                else
                {
                    timeLimit.SetActive(showAD);
                    freeIcon.SetActive(showAD);
                }
            }
        }

        public void UnLock()
        {
            // No balance check here, because Show offers the unlock button only when Coin is at
            // least needCoin.
            JZGameCtrl.Coin -= needCoin;
            coinUnit.SyncCoin();
            PlayerPrefs.SetInt("UnLockSkin" + index, 1);
            // The previously used skin's item is refreshed so it reflects the change; with no
            // stored value, GetInt returns 0.
            int oldIndex = PlayerPrefs.GetInt("UsingSkin");
            PlayerPrefs.SetInt("UsingSkin", index);
            if(index!= oldIndex)
            {
                jZShopPanel.itemInfos[oldIndex].CheckState();
            }
            SyncItem();
            jZSkinManager.SkinChanged();
            TJGsa.Param param = new TJGsa.Param();
            param.id = "n_skin";
            param.dic.Add("buy", index.ToString());
            TJGsa.Event(param);
        }


        public void SyncItem()
        {
            skinItem.CheckState();
            skinItem.OnClick();
        }

        public void SHIyong()
        {
            TJAds.Param param = new TJAds.Param();
            param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
            {
                // Stores the current time in ticks, as a string, under BuffTimeSkin plus the
                // index, then equips the skin as UnLock does but without spending coins.
                PlayerPrefs.SetString("BuffTimeSkin" + index, System.DateTime.Now.Ticks.ToString());
                int oldIndex = PlayerPrefs.GetInt("UsingSkin");
                PlayerPrefs.SetInt("UsingSkin", index);
                if (index != oldIndex)
                {
                    jZShopPanel.itemInfos[oldIndex].CheckState();
                }
                SyncItem();
                jZSkinManager.SkinChanged();
                TJGsa.Param param1 = new TJGsa.Param();
                param1.id = "n_skin";
                param1.dic.Add("try", index.ToString());
                TJGsa.Event(param1);
            });
            param.extraAd = true;
            param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () =>
            {
                Debug.Log("没有广告");
            });
            param.cbi.Add(VELMENEX.DevKit.EventType.没有广告, () =>
            {
                Debug.Log("没有广告");
            });
            TJAds.ShowReward(param);
        }



        public void FreeCoin()
        {
            // The analytics event is sent before the ad, so it counts requests rather than
            // rewards.
            TJGsa.Param param = new TJGsa.Param();
            param.id = "n_ads2coin";
            TJGsa.Event(param);
            TJAds.Param param1 = new TJAds.Param();
            param1.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
            {
                coinUnit.AddCoin(100, freeIcon.transform.position,0);
                // AddCoin raises Coin at once, so re-running Show through SyncItem can switch the
                // buttons to unlock if the new balance now covers the price.
                SyncItem();
            });
            param1.extraAd = true;
            param1.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () =>
            {
                Debug.Log("没有广告");
            });
            param1.cbi.Add(VELMENEX.DevKit.EventType.没有广告, () =>
            {
                Debug.Log("没有广告");
            });
            TJAds.ShowReward(param1);
        }
    }
}

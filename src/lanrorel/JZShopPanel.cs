/*
 * Runs the skin shop screen. Open fades the panel in, slides the top and bottom bars in from
 * offscreen and builds one SkinItem per skin on the first open; later opens only refresh each
 * item's state. It then reselects the skin stored under UsingSkin, both when the bottom slide ends
 * and after a 0.03 s timer. ChangeTab switches tab pages and hides trailing tabs according to game
 * type. Pay sends a coin purchase to TJIap, whose callbacks grant coins through coinUnit and
 * report the outcome to TJGsa.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
namespace lanrorel
{
    public class JZShopPanel : MonoBehaviour
    {
        public GameObject[] activeTabs;
        public GameObject[] grayTabs;
        public GameObject[] panelRoot;
        public CanvasGroup canvasGroup;
        public CoinUnit coinUnit;
        public RectTransform top;
        public RectTransform buttom;
        public ShowModle showModle;
        public JZSkinManager jZSkinManager;
        public SkinItem skinItemPrefab;

        public Transform skinItemRoot;

        public GameObject selected;

        public List<SkinItem> itemInfos;

        public Transform[] points;

        /// <summary>
        /// All tabs are hidden first, and the second loop touches only the leading ones. The last
        /// tab therefore always stays hidden, and for the two no-pay game types the last two stay
        /// hidden. With four tabs, tabs 0 to 2 are usable normally and 0 to 1 without pay. An index
        /// outside that range leaves every visible tab gray.
        /// </summary>
        public void ChangeTab(int index)
        {
            for (int i = 0; i < activeTabs.Length; i++)
            {
                activeTabs[i].SetActive(false);
                grayTabs[i].SetActive(false);
                panelRoot[i].SetActive(false);
            }

            int showIndex = 1;
            if (JZGameCtrl.ins.gameType == GameType.hasADnoPay || JZGameCtrl.ins.gameType == GameType.noADnoPay)
            {
                showIndex = 2;
            }
            for (int i = 0; i < activeTabs.Length - showIndex; i++)
            {
                activeTabs[i].SetActive(index == i);
                grayTabs[i].SetActive(index != i);
                panelRoot[i].SetActive(index == i);
            }
        }

        public void SetSelect(SkinItem _skinItem)
        {
            // SetAsLastSibling draws the highlight after its siblings, so it sits on top of the
            // item it was moved to.
            selected.transform.position = _skinItem.transform.position;
            selected.transform.SetAsLastSibling();
        }

        public void Open()
        {
            gameObject.SetActive(true);
            canvasGroup.DOKill();
            canvasGroup.alpha = 0;
            canvasGroup.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
            // The bars start offscreen and slide to their resting positions; Close sends them back
            // to these same start points.
            top.anchoredPosition = new Vector3(-26.31f, 1493.6f, 0);
            buttom.anchoredPosition = new Vector3(-26.31f, -1590f, 0f);
            top.DOLocalMove(new Vector3(-26.31f, 393.6f, 0), 0.2f).SetEase(Ease.OutBack);
            buttom.DOLocalMove(new Vector3(0f, -490f, 0f), 0.2f).SetEase(Ease.OutBack).OnComplete(()=> {
                // Reselects the skin in use once the bars settle; the stored index, 0 by default,
                // must lie within itemInfos.
                if (itemInfos != null && itemInfos.Count>0)
                {
                    itemInfos[PlayerPrefs.GetInt("UsingSkin", 0)].OnClick();
                }

            });
            if (itemInfos == null|| itemInfos.Count==0)
            {
                CreateItemInfos();
            }
            else
            {
                // Assumes itemInfos holds one entry per skin, as CreateItemInfos builds it.
                for (int i = 0; i < jZSkinManager.skins.Length; i++)
                {
                    itemInfos[i].CheckState();
                }
            }
            // Selects the skin again after 0.03 s, well before the 0.2 s slide ends. There is no
            // null check here because the list is built synchronously above.
            TimerManager.AddDelayTimer("waitSelect",0.03f,(args) =>
            {
                    itemInfos[PlayerPrefs.GetInt("UsingSkin", 0)].OnClick();
                
            });
        }

        public void CreateItemInfos()
        {
            // Item i is bound to skins[i], skinSprites[i] and the manager's itemInfos[i], so those
            // arrays need at least skins.Length entries; each call rebuilds the list from scratch.
            itemInfos = new List<SkinItem>();
            for (int i = 0; i < jZSkinManager.skins.Length; i++)
            {

                SkinItem _skinItem = Instantiate(skinItemPrefab).GetComponent<SkinItem>();
                _skinItem.transform.AttachTo(skinItemRoot, true);
                _skinItem.Init(i, showModle, jZSkinManager.itemInfos[i],jZSkinManager.skinSprites[i]);
                itemInfos.Add(_skinItem);
                _skinItem.gameObject.SetActive(true);
            }
        }

        public void Close()
        {
            canvasGroup.DOKill();
            canvasGroup.DOFade(0,0.2f).SetUpdate(true).SetEase(Ease.InQuart);
            // Only the top bar's tween deactivates the panel; both tweens last 0.2 s, so the
            // bottom one ends at the same moment.
            top.DOLocalMove(new Vector3(-26.31f, 1493.6f, 0), 0.2f).SetEase(Ease.Linear).OnComplete(()=> {
                gameObject.SetActive(false);
            });
            buttom.DOLocalMove(new Vector3(-26.31f, -1590f, 0f), 0.2f).SetEase(Ease.Linear);
        }
        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        public void Pay(int index)
        {
            TJIap.Param param = new TJIap.Param();
            // A single analytics object serves both callbacks of this purchase, keyed by price;
            // each Pay call builds fresh objects, so entries from earlier purchases never
            // accumulate.
            TJGsa.Param ana = new TJGsa.Param();
            ana.id = "n_coin";
            // The index picks the pack: its price, its name and the coins granted, which fly from
            // points[index]. On the reward-granted event the coins are added and success is logged
            // under the price key; on the not-granted event fail is logged.
            switch (index)
            {
                case 0:
                    param.product.price = 3;
                    param.product.name = "金币300";
                    param.product.description = "金币300";
                    param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
                    {
                        coinUnit.AddCoin(300, points[0].position,0);
                        ana.dic.Add("3", "success");
                        TJGsa.Event(ana);
                    });

                    param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () =>
                    {
                        ana.dic.Add("3", "fail");
                        TJGsa.Event(ana);
                    });
                    break;
                case 1:
                    param.product.price = 6;
                    param.product.name = "金币700";
                    param.product.description = "金币700";
                    param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
                    {
                        coinUnit.AddCoin(600, points[1].position, 0);

                        ana.dic.Add("6", "success");
                        TJGsa.Event(ana);
                    });
                    param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () =>
                    {
                        ana.dic.Add("6", "fail");
                        TJGsa.Event(ana);
                    });
                    break;
                case 2:
                    param.product.price = 15;
                    param.product.name = "金币2000";
                    param.product.description = "金币2000";
                    param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
                    {
                        coinUnit.AddCoin(2000, points[2].position, 0);

                        ana.dic.Add("15", "success");
                        TJGsa.Event(ana);
                    });
                    param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () =>
                    {
                        ana.dic.Add("15", "fail");
                        TJGsa.Event(ana);
                    });
                    break;
                case 3:
                    param.product.price = 30;
                    param.product.name = "金币4500";
                    param.product.description = "金币4500";
                    param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
                    {
                        coinUnit.AddCoin(4500, points[3].position, 0);

                        ana.dic.Add("30", "success");
                        TJGsa.Event(ana);
                    });
                    param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () =>
                    {
                        ana.dic.Add("30", "fail");
                        TJGsa.Event(ana);
                    });
                    break;
            }
            TJIap.Purchase(param);
        }
    }
}

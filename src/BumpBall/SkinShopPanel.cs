/*
 * Skin shop where the player pages through skins, previews each on the player model, and either
 * selects an owned skin or buys a locked one for 100 coins. OnEnable pops the panel in, subscribes
 * to coin changes, starts the player rotation and trail, and begins browsing from the selected
 * skin. OnDisable undoes each of these and puts the selected skin back on the player, so a
 * previewed but unbought skin does not stay. An extra button buys 150 coins through TJIap on
 * Android or grants them directly on other non-iOS platforms.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BumpBall
{
    /// <summary>
    /// 皮肤商店界面
    /// </summary>
    public class SkinShopPanel : SceneCtrl
    {
        private Button LastSkinBtn;                    // 上一皮肤按钮
        private Button NextSkinBtn;                    // 下一皮肤按钮
        private Button CloseBtn;                       // 关闭按钮
        private Button ProductCoinBtn;                 // 购买金币的按钮
        private Button SelectUseBtn;                   // 选择使用皮肤按钮
        private Button SelectUnLockBtn;                // 选择解锁皮肤并使用的按钮
        private GameObject SelectSkinBtn;              // 选择皮肤按钮
        private Text SkinShopPanelCoinText;
        private GameObject CoinCountImage;             // 购买金币的位置

        /// <summary>
        /// Index of the skin being previewed; it can differ from the saved selection until
        /// SelectSkin stores it.
        /// </summary>
        private int CurrentShowSkinIndex;              // 当前显示的皮肤
        private void Awake()
        {
            this.SkinShopPanelCoinText = Extensions.FindChild<Text>(base.gameObject, "SkinShopPanelCoinText");
            this.LastSkinBtn = Extensions.FindChild<Button>(base.gameObject, "LastSkinBtn");
            this.NextSkinBtn = Extensions.FindChild<Button>(base.gameObject, "NextSkinBtn");
            this.CloseBtn    = Extensions.FindChild<Button>(base.gameObject, "CloseBtn");
            this.SelectSkinBtn = Extensions.FindChild(base.gameObject, "SelectSkinBtn");
            this.ProductCoinBtn = Extensions.FindChild<Button>(base.gameObject, "ProductCoinBtn");
            this.CoinCountImage = Extensions.FindChild(base.gameObject, "CoinCountImage");
            this.SelectUseBtn = Extensions.FindChild<Button>(base.gameObject, "SelectUseBtn");
            this.SelectUnLockBtn = Extensions.FindChild<Button>(base.gameObject, "SelectUnLockBtn");


            // Skin 0 is unlocked on every Awake, so the default skin is owned before any ownership
            // check runs.
            GameDataManage.UnlockSkin(0);                           // 解锁第一个默认皮肤
        }
        private void OnEnable()
        {
            this.transform.DOScale(Vector3.zero, 0);
            this.transform.DOScale(Vector3.one, 0.2f).SetUpdate(true).OnStart(delegate
            {

            }).SetEase(Ease.OutBack);

            // The coin purchase button is shown only when TJApp.channel equals one specific
            // channel string and is hidden for every other channel.
            if (TJApp.channel == "huawei")
            {
                this.ProductCoinBtn.gameObject.SetActive(true);
            }
            else
            {
                this.ProductCoinBtn.gameObject.SetActive(false);
            }
            // Paired with the removal in OnDisable, so the coin label follows GoldCoinEvent only
            // while the shop is open and handlers never pile up.
            GameManager.GoldCoinEvent += RefreshCoinUI;         // 金币改变的监听
            GameManager.gm.EnterSkinShopEventExecute();
            Movement.mInstance.PlayerRotateAround();            // 玩家开始旋转
            PlayerSkinManage.mInstance.TrailShowTrail();
            // Browsing starts from the saved selection, so the first preview matches the skin the
            // player already uses.
            this.CurrentShowSkinIndex = GameDataManage.GetCurrentSelectSkin();
            this.RefreshSkinShopPanelUI();                      // 刷新皮肤商店面板

           
        }
        private void OnDisable()
        {
            GameManager.GoldCoinEvent -= RefreshCoinUI;         // 金币改变的监听 销毁

            GameManager.gm.ExitSkinShopEventExecute();
            Movement.mInstance.PlayerStopRotateAround();        // 玩家停止旋转
            PlayerSkinManage.mInstance.TrailHideTrail();
            // Restores the saved skin, replacing whatever skin the Last/Next buttons left on the
            // player during browsing.
            PlayerSkinManage.mInstance.ChangePlayerSkin(GameDataManage.GetCurrentSelectSkin());
        }

        private void Start()
        {
            BindButton(LastSkinBtn, delegate
            {
                // Only the select button is refreshed here; the coin text is updated through
                // GoldCoinEvent.
                this.LastSkinSelect();                          // 弹出上一个皮肤
                this.RefreshSelectSkinBtnUI();                  // 刷新选择皮肤按钮
            });

            BindButton(NextSkinBtn, delegate
            {
                this.NextSkinSelect();                          // 弹出下一个皮肤
                this.RefreshSelectSkinBtnUI();                  // 刷新选择皮肤按钮
            });

            BindButton(ProductCoinBtn, delegate
            {
                // iOS does nothing. Android starts a TJIap purchase priced at 1 and adds 150 coins
                // and plays the coin effect at CoinCountImage only in the 发放奖励 callback, showing a
                // toast on 不发奖励. Other platforms, such as the editor, grant the 150 coins at once.
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        break;
                    case RuntimePlatform.Android:
                        TJIap.Param param = new TJIap.Param() { product = { price = 1, name = "一元金币", description = "一元金币" } };
                        param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () => 
                        {
                            GameDataManage.GoldCoin += 150;
                            MonoSingleMode<GetGlodCoinEffect>.mInstance.PlayGetGlodCoinEffect(CoinCountImage.GetComponent<RectTransform>().position, null);
                            AnalyzeEventHelp.AnalyzeEvent("Product1");
                        });
                        param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () => 
                        {
                            TJApp.ShowToast("购买失败");
                        });
                        TJIap.Purchase(param);
                        break;
                    default:
                        GameDataManage.GoldCoin += 150;
                        MonoSingleMode<GetGlodCoinEffect>.mInstance.PlayGetGlodCoinEffect(CoinCountImage.GetComponent<RectTransform>().position, null);
                        break;
                }

            });

            BindButton(SelectUnLockBtn, delegate
            {
                Debug.Log("");
                this.SelectSkin();
            });

            BindButton(SelectUseBtn, delegate
            {
                this.SelectSkin();
            });

            BindButton(CloseBtn, delegate
            {
                // SetUpdate(true) runs the shrink on unscaled time, and HidePanel waits for
                // OnComplete so the animation is seen in full.
                this.transform.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(delegate
                {
                    PanelManager.mInstance.HidePanel();
                });
            });
        }

        /// <summary>
        /// 选择皮肤
        /// </summary>
        private void SelectSkin()
        {
            // An owned skin is simply selected; a locked one costs 100 coins. With 130 coins the
            // skin is unlocked and selected and 30 coins remain; with 99 only the toast appears.
            // The panel closes only when a skin is selected.
            if (GameDataManage.CheckHasSkin(this.CurrentShowSkinIndex) == true)
            {
                GameDataManage.SetCurrentSelectSkin(this.CurrentShowSkinIndex);
                PanelManager.mInstance.HidePanel();
            }
            else
            {
                if (GameDataManage.GoldCoin >= 100)
                {
                    GameDataManage.UnlockSkin(this.CurrentShowSkinIndex);
                    GameDataManage.SetCurrentSelectSkin(this.CurrentShowSkinIndex);
                    GameDataManage.GoldCoin -= 100;

                    PanelManager.mInstance.HidePanel();
                }
                else
                {
                    TJApp.ShowToast("金币不足");
                }
            }    
        }

        /// <summary>
        /// 刷新皮肤商店面板UI
        /// </summary>
        private void RefreshSkinShopPanelUI()
        {
            this.RefreshSelectSkinBtnUI();
            this.RefreshCoinUI();
        }

        /// <summary>
        /// 刷新金币UI
        /// </summary>
        private void RefreshCoinUI()
        {
            this.SkinShopPanelCoinText.text = GameDataManage.GoldCoin.ToString();
        }


        /// <summary>
        /// 刷新选择按钮UI
        /// </summary>
        private void RefreshSelectSkinBtnUI()
        {
            // Child 0 of SelectSkinBtn is shown for owned skins and child 1 for locked ones, so
            // the order of these two children in the hierarchy decides which one stands for each
            // state.
            if (GameDataManage.CheckHasSkin(this.CurrentShowSkinIndex) == true)
            {
                this.SelectSkinBtn.transform.GetChild(0).gameObject.SetActive(true);
                this.SelectSkinBtn.transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                this.SelectSkinBtn.transform.GetChild(0).gameObject.SetActive(false);
                this.SelectSkinBtn.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// 切换上一个皮肤
        /// </summary>
        private void LastSkinSelect()
        {
            // ChangePlayerSkin receives the stepped index, and its return value becomes the shown
            // index, so any clamping or wrapping past the first or last skin is left to it.
            this.CurrentShowSkinIndex--;
            this.CurrentShowSkinIndex = PlayerSkinManage.mInstance.ChangePlayerSkin(this.CurrentShowSkinIndex);
        }

        /// <summary>
        /// 切换下一个皮肤
        /// </summary>
        private void NextSkinSelect()
        {
            this.CurrentShowSkinIndex++;
            this.CurrentShowSkinIndex = PlayerSkinManage.mInstance.ChangePlayerSkin(this.CurrentShowSkinIndex);
        }

        private void Update()
        {
        }
    }
}

/*
 * Runs the start screen. Awake caches child widgets by name, and each time the panel is enabled it
 * resets the revive permission, syncs the sound icons, hides the watch-ad button, shows the gold
 * count and requests the bottom banner. Start binds the sound, shop and exchange buttons. The gold
 * text is then refreshed every frame. A click on the panel outside its buttons starts the game.
 * Sound state lives in AudioManager.SoundSwitch, which is shared with the rest of the game.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace BumpBall
{
    public class StartPanel : SceneCtrl, IPointerClickHandler
    {
        private Button SoundBtn;
        private GameObject MusicONImg;
        private GameObject MusicOffImg;
        private Button ShopEnterBtn;
        private Button ExchangeBtn;
        private Button WatchAdBtn;
        private Text StartPanelGoldCoinText;
        private GameObject MaskPanel;
        private void Awake()
        {
            SoundBtn = gameObject.FindChild<Button>("SoundBtn");
            MusicONImg = gameObject.FindChild("MusicONImg");
            MusicOffImg = gameObject.FindChild("MusicOffImg");
            ShopEnterBtn = gameObject.FindChild<Button>("ShopEnterBtn");
            ExchangeBtn = gameObject.FindChild<Button>("ExchangeBtn");
            StartPanelGoldCoinText = gameObject.FindChild<Text>("StartPanelGoldCoinText");
            WatchAdBtn = gameObject.FindChild<Button>("WatchAdBtn");
            MaskPanel = gameObject.FindChild("MaskPanel");
        }
        /// <summary>
        /// Unity calls this after Awake, so the cached references are set. It runs on every
        /// re-enable, so the revive permission and the icons are reset each time the screen
        /// returns.
        /// </summary>
        private void OnEnable()
        {
            GameManager.mCanGameRevive = true;
            MusicONImg.SetActive(AudioManager.SoundSwitch);
            MusicOffImg.SetActive(!AudioManager.SoundSwitch);
            WatchAdBtn.gameObject.SetActive(false);
            RefreshGoldCoin();
            if (GameManager.gm != null)
            {
                GameManager.gm.ShowDownBannerAd();
            }
        }
        private void OnDisable()
        {
        }
        /// <summary>
        /// Applies a stored "off" setting at startup. The sound button repeats the same Stop(0)
        /// call when it is toggled off.
        /// </summary>
        private void Init()
        {
            if (!AudioManager.SoundSwitch)
                AudioManager.Stop(0);
        }
        private void Start()
        {
            Init();
            BindButton(SoundBtn, () =>
            {
                AudioManager.SoundSwitch = !AudioManager.SoundSwitch;
                if (!AudioManager.SoundSwitch)
                    AudioManager.Stop(0);
                MusicONImg.SetActive(AudioManager.SoundSwitch);
                MusicOffImg.SetActive(!AudioManager.SoundSwitch);
            });

            BindButton(ShopEnterBtn, () =>
            {
                PanelManager.mInstance.OpenPanel(PanelManager.mSceneNameEnum.SkinShopPanel);;
                AnalyzeEventHelp.AnalyzeEvent("SkinPanel");
            });

            BindButton(ExchangeBtn, () =>
            {
                PanelManager.mInstance.OpenPanel(PanelManager.mSceneNameEnum.GiftPanel);
                Debug.Log("进入兑换码界面");
                AnalyzeEventHelp.AnalyzeEvent("GiftPanel");
            });
        }
        /// <summary>
        /// Polling every frame keeps the text in step with GoldCoin changes made while the panel
        /// stays open.
        /// </summary>
        private void Update()
        {
            RefreshGoldCoin();
        }
        /// <summary>
        /// A child Button handles its own click, so only clicks on the panel itself reach this
        /// method. The start flag is raised, then GamePanel opens and the skin trail is shown.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("进入游戏界面");
            GameManager.gm.boolGameStart = true;
            PanelManager.mInstance.OpenPanel(PanelManager.mSceneNameEnum.GamePanel);
            PlayerSkinManage.mInstance.TrailShowTrail();
        }
       

        void RefreshGoldCoin()
        {
            StartPanelGoldCoinText.text = GameDataManage.GoldCoin.ToString();
        }

    }



}

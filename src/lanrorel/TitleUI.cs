/*
 * Drives the title screen. Open calls OnEnter on the main panel, calls CloseBanner on MrAdManager
 * and activates the main game object. It then refreshes the sign-in and task red points and the
 * coin display, and pops in the animated elements one after another. Each Open also raises a
 * stored counter that opens the rate-us dialog on every fourth visit while the Rate flag is 0. The
 * buttons route to the setting, redeem, sign-in, shop, task and help panels. Start swaps the logo
 * for one product name and, on the huawei channel, shows jiemi_mode_btn according to an online
 * parameter read into Test.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace lanrorel
{
    public class TitleUI : MonoBehaviour
    {
        public Sprite Logo_2;

        public Image logo;

        public Transform[] aniTrans;

        public CoinUnit coinUnit;

        public GameObject cp1;

        public GameObject jiemi_mode_btn;

        public RateUsUI rateUsUI;

        private bool closing;

        public Setting setting;

        public ReedomUI reedomUI;

        public JZSignInPanel signInPanel;

        public GameObject signInredPoint;

        public JZShopPanel jZShopPanel;


        public TaskPanel taskPanel;

        public GameObject taskRedPoint;

        public JZHelpUI helpUI;

        public void Open()
        {
            UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();

            MrAdManager.Instance.CloseBanner();

            GameChangeManager.ins.MainGameObj.SetActive(true);

            JZSignInPanel.InitSignData();
            this.CheckSignState();

            this.InitTaskPanel();
            this.CheckTaskRedPoint();

            coinUnit.SyncCoin();

            // Each element starts at zero scale and grows to full size over 0.2 s. Element i waits
            // 0.2 + 0.1·i s, so the third element (i = 2) starts at 0.4 s.
            for (int i = 0; i < this.aniTrans.Length; i++)
            {
                this.aniTrans[i].localScale = Vector3.zero;
                aniTrans[i].DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f + 0.1f * i);
            }
            base.gameObject.SetActive(true);
            this.closing = false;

            // rateCount is kept in PlayerPrefs across sessions. With a stored 7, count becomes 8
            // and 8 % 4 == 0, so the dialog opens if Rate is still 0 and TJCfg.adOpen is true. The
            // new count is saved whether or not the dialog opened.
            int count = PlayerPrefs.GetInt("rateCount", 0);
            count++;
            if (count % 4 == 0 && PlayerPrefs.GetInt("Rate", 0) == 0)
            {
               
                if (TJCfg.adOpen)
                {
                    OpenRate();
                }
            }
            PlayerPrefs.SetInt("rateCount", count);

            cp1.SetActive(true);

            // cp1 is shown by default and hidden again for the vivo, oppo and 4399 channels.
            if (TJApp.channel.Equals("vivo") || TJApp.channel.Equals("oppo") || TJApp.channel.Equals("4399"))
            {
                cp1.SetActive(false);
            }
        }

        private void Start()
        {
            UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();

            if (Application.productName == "彩球碰撞")
            {
                logo.sprite = Logo_2;
                logo.SetNativeSize();
            }

            // On the huawei channel, the button's visibility is set only once TJCfg data arrives.
            // The button is shown only when the online IsOpenJM equals the string "true".
            if (TJApp.channel == "huawei")
            {
                TJCfg.WaitForData(() =>
                {
                    jiemi_mode_btn.SetActive(TJCfg.GetOnlineParam<Test>().IsOpenJM == "true");
                });
            }
        }

        public void OpenRate()
        {
            rateUsUI.Open();
        }

        private void Update()
        {
        }

        /// <summary>
        /// The optional callback runs before the object is deactivated.
        /// </summary>
        public void Close(Action action = null)
        {
            if (action != null)
            {
                action();
            }
            base.gameObject.SetActive(false);
        }

        public void OpenSetting()
        {
            this.setting.Open();
        }

        public void OpenReedom()
        {
            this.reedomUI.OpenReedom();
        }

        public void SignInPanel()
        {
            this.signInPanel.gameObject.SetActive(true);
        }

        public void CheckSignState()
        {
            // The red point is lit while today's sign-in is not yet done and hidden once it is.
            if (!JZSignInPanel.CheckTodaySignInState())
            {
                this.signInredPoint.SetActive(true);
                return;
            }
            this.signInredPoint.SetActive(false);
        }

        public void ShopPanel()
        {
            // 商店
            TJGsa.Event(new TJGsa.Param
            {
                id = "n_store"
            });

            this.jZShopPanel.Open();
            this.jZShopPanel.ChangeTab(0);
        }


        public void InitTaskPanel()
        {
            this.taskPanel.CheckNewDay();
            this.taskPanel.InitTask();
        }

        public void CheckTaskRedPoint()
        {
            this.taskPanel.CheckNewDay();
            this.taskRedPoint.SetActive(this.taskPanel.CheckHasCanGetTask());
        }

        public void OpenTaskPanel()
        {
            this.taskPanel.gameObject.SetActive(true);
        }

        public void OpenHelp()
        {
            this.helpUI.Open();
        }
    }

    public class Test
    {
        public string IsOpenJM = "";
    }
}

/*
 * Builds the parts that all modes share and links them to the controller and to each other.
 * BuildHub creates the controller first, because later steps bind its methods to buttons. It also
 * creates the coin counter before calling BuildTitle, which hands that counter to several panels.
 * BuildGameOver and BuildRevive then set up the end-of-run screens. Many children reuse a name
 * such as BG or Close. Only active objects are found, so "tap Close" reaches the one on the open
 * panel, and "Close#2" picks the second when two are open.
 */
using lanrorel;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public partial class HubScene
    {
        public TitleUI titleUI;
        public GameOverUI gameOverUI;
        public ReviveUI reviveUI;
        public CoinUnit coinUnit;
        public MainPanel mainPanel;
        public Setting setting;
        public ReedomUI reedomUI;
        public JZSignInPanel signInPanel;
        public JZHelpUI helpUI;
        public RateUsUI rateUsUI;
        public HuaWeiPay huaWeiPay;
        public Curtains curtains;
        public SoundControl soundControl;
        public CurrencyEffect currencyEffect;

        /// <summary>Every clip name the game plays through SoundControl.</summary>
        public static readonly string[] ClipNames = { "ButtonClick", "TargetSplat", "Break", "Collect", "LongJump", "Jump", "umenucl01" };

        /// <summary>
        /// The hub: JZUICamera with JZGameCtrl, sound, the main panel under UIManager, the coin counter, the
        /// title and its panels (setting, redeem, sign-in, help, rate), game over, revive, the diamond shop
        /// (HuaWeiPay), the currency effect and the curtains. Panels start closed; the title starts open.
        /// Setting's bool choices are buttons "SoundOn"/"SoundOff" and "ZhendongOn"/"ZhendongOff"; help tabs
        /// are buttons "ChangeTab0".."ChangeTab3".
        /// </summary>
        partial void BuildHub()
        {
            // The controller is a root object named JZUICamera. It has to exist before any Button
            // that takes ctrl.StartBall or a similar method, because those expressions read ctrl.
            ctrl = Obj<JZGameCtrl>("JZUICamera", null);
            ctrl.gameType = GameType.hasADhasPay;

            soundControl = Obj<SoundControl>("SoundControl", null);
            soundControl.audioSource = soundControl.gameObject.AddComponent<AudioSource>();
            // Each clip is one sample long, on one channel at 44100 Hz, and takes its name from
            // ClipNames in the same order.
            soundControl.clips = System.Array.ConvertAll(ClipNames, n => AudioClip.Create(n, 1, 1, 44100, false));

            // MainPanel starts inactive, and it is the only panel given to UIManager.
            mainPanel = Ui<MainPanel>("MainPanel", canvas, false);
            mainPanel.panelType = PanelType.MainPanel;
            mainPanel.diamondsText = Label("Diamonds", mainPanel.gameObject);
            mainPanel.levelText = Label("Level", mainPanel.gameObject);
            Obj<UIManager>("UIManager", null).panels = new BasePanel[] { mainPanel };

            currencyEffect = Obj<CurrencyEffect>("CurrencyEffect", canvas);
            currencyEffect.diamondPrefab = Ui<Image>("Diamond", assets).gameObject;
            // Diamonds fly toward the main panel's diamond label, so that label has to be made
            // before this line.
            currencyEffect.diamondTarget = mainPanel.diamondsText.transform;

            // CoinUnit is created active. The title, redeem, sign-in and rate panels all receive
            // this same instance.
            coinUnit = Ui<CoinUnit>("CoinUnit", canvas);
            coinUnit.coinText = Label("CoinText", coinUnit.gameObject);
            coinUnit.coinTarget = Ui("CoinIcon", coinUnit.gameObject);
            coinUnit.coinPrefab = Ui<Image>("Coin", assets).gameObject;
            ctrl.coinUnit = coinUnit;

            BuildTitle();
            BuildGameOver();
            BuildRevive();

            // The diamond shop starts inactive. HuaWeiPay sits on the panel itself, and
            // qiandaoPanel points back at that same object.
            var pay = Ui("DiamondPanel", canvas, false);
            huaWeiPay = pay.AddComponent<HuaWeiPay>();
            huaWeiPay.qiandaoPanel = pay.transform;
            var payBg = Ui("BG", pay);
            huaWeiPay.qiandaoBg = payBg.transform;
            Button("Pay6", payBg, huaWeiPay.Pay6);
            Button("Pay30", payBg, huaWeiPay.Pay30);
            Button("Pay68", payBg, huaWeiPay.Pay68);
            Button("Pay128", payBg, huaWeiPay.Pay128);
            Button("Pay328", payBg, huaWeiPay.Pay328);
            Button("Pay648", payBg, huaWeiPay.Pay648);
            Button("CloseBtn", payBg, huaWeiPay.CloseBtn);
            // The buy button is placed on the main panel, not inside the shop, so it can be tapped
            // while the shop is closed and the main panel is open.
            Button("BuyBtnClick", mainPanel.gameObject, huaWeiPay.BuyBtnClick);

            var cloth = Obj("Curtains", null);
            cloth.AddComponent<MeshFilter>();
            cloth.AddComponent<MeshRenderer>();
            // MeshFilter and MeshRenderer are added first, so both are already on the object when
            // Curtains is added.
            curtains = cloth.AddComponent<Curtains>();
        }

        void BuildTitle()
        {
            // The title is the one panel here created without the inactive flag.
            titleUI = Ui<TitleUI>("TitleUI", canvas);
            var title = titleUI.gameObject;
            ctrl.titleUI = titleUI;
            titleUI.coinUnit = coinUnit;
            titleUI.logo = Ui<Image>("Logo", title);
            titleUI.Logo_2 = new Sprite { name = "Logo_2" };
            titleUI.cp1 = Ui<Image>("cp1", title).gameObject;
            var modes = new[]
            {
                Button("StartBall", title, ctrl.StartBall),
                Button("StartLormelixMode", title, ctrl.StartLormelixMode),
                Button("StartCQPZMode", title, ctrl.StartCQPZMode),
                Button("StartStuckBallMode", title, ctrl.StartStuckBallMode),
                Button("OpenSetting", title, titleUI.OpenSetting),
                Button("OpenReedom", title, titleUI.OpenReedom),
                Button("SignInPanel", title, titleUI.SignInPanel),
                Button("ShopPanel", title, titleUI.ShopPanel),
                Button("OpenTaskPanel", title, titleUI.OpenTaskPanel),
                Button("OpenHelp", title, titleUI.OpenHelp),
            };
            // All ten title buttons go into aniTrans in the order listed above.
            titleUI.aniTrans = System.Array.ConvertAll(modes, b => b.transform);
            // The lormelix (解谜) button is the one the huawei online switch shows or hides.
            titleUI.jiemi_mode_btn = modes[1].gameObject;
            // The red points hang under the buttons at index 6 (SignInPanel) and index 8
            // (OpenTaskPanel).
            titleUI.signInredPoint = Ui("SignRedPoint", modes[6].gameObject);
            titleUI.taskRedPoint = Ui("TaskRedPoint", modes[8].gameObject);

            setting = Ui<Setting>("Setting", canvas, false);
            titleUI.setting = setting;
            setting.CG = setting.gameObject.AddComponent<CanvasGroup>();
            var board = Ui("BG", setting.gameObject);
            setting.Tran_Board = board.transform;
            // Both sound buttons call SetSoundState, and the bool passed with each decides the
            // state. For example, "tap SoundOff" calls SetSoundState(false).
            setting.soundOpen = Button("SoundOn", board, setting.SetSoundState, true).gameObject;
            setting.soundClose = Button("SoundOff", board, setting.SetSoundState, false).gameObject;
            setting.zhendongOpen = Button("ZhendongOn", board, setting.SetZhendongState, true).gameObject;
            setting.zhendongClose = Button("ZhendongOff", board, setting.SetZhendongState, false).gameObject;
            Button("Close", board, setting.Close);

            reedomUI = Ui<ReedomUI>("ReedomUI", canvas, false);
            titleUI.reedomUI = reedomUI;
            reedomUI.reedom = reedomUI.gameObject;
            reedomUI.coinUnit = coinUnit;
            // Here the CanvasGroup is on a child named "CG". Setting and RateUsUI instead carry it
            // on the panel itself.
            reedomUI.reedomCG = Ui<CanvasGroup>("CG", reedomUI.gameObject);
            board = Ui("BG", reedomUI.reedomCG.gameObject);
            reedomUI.reedomTran_Board = board.transform;
            reedomUI.reedomInputField = Ui<InputField>("reedomInputField", board);
            reedomUI.tip = Label("Tip", board);
            reedomUI.coinFactory = Ui("CoinFactory", board).transform;
            Button("Commit", board, reedomUI.Commit);
            Button("CloseReedom", board, reedomUI.CloseReedom);

            signInPanel = Ui<JZSignInPanel>("SignInPanel", canvas, false);
            titleUI.signInPanel = signInPanel;
            signInPanel.coinUnit = coinUnit;
            signInPanel.titleUI = titleUI;
            board = Ui("BG", Ui<CanvasGroup>("CG", signInPanel.gameObject).gameObject);
            for (int i = 1; i <= 7; i++)
            {
                // The seven days are named "1" to "7", and each has its own HasGet, Get and
                // CoinFactory children.
                var day = Ui(i.ToString(), board);
                Ui("HasGet", day);
                Ui("Get", day);
                Ui("CoinFactory", day);
            }
            Button("Open", board, signInPanel.SignIn);
            Button("BtnAD", board, signInPanel.ADSignIn);
            Button("CloseSign", board, signInPanel.CloseSign);

            helpUI = Ui<JZHelpUI>("HelpUI", canvas, false);
            titleUI.helpUI = helpUI;
            board = Ui("BG", Ui<CanvasGroup>("CG", helpUI.gameObject).gameObject);
            string[] pages = { "Ball run", "Lormelix", "Bump ball", "Stack ball" };
            helpUI.activeTabs = new GameObject[pages.Length];
            helpUI.grayTabs = new GameObject[pages.Length];
            helpUI.panelRoot = new GameObject[pages.Length];
            for (int i = 0; i < pages.Length; i++)
            {
                helpUI.activeTabs[i] = Ui("Tab" + i, board);
                // The loop index is bound as the handler's argument. For example, "tap ChangeTab2"
                // calls ChangeTab(2), whose page, Page2, holds the text "Bump ball".
                helpUI.grayTabs[i] = Button("ChangeTab" + i, board, helpUI.ChangeTab, i).gameObject;
                helpUI.panelRoot[i] = Ui("Page" + i, board);
                Label("Help", helpUI.panelRoot[i], pages[i]);
            }
            Button("Close", board, helpUI.Close);

            rateUsUI = Ui<RateUsUI>("RateUsUI", canvas, false);
            titleUI.rateUsUI = rateUsUI;
            rateUsUI.coinUnit = coinUnit;
            rateUsUI.CG = rateUsUI.gameObject.AddComponent<CanvasGroup>();
            board = Ui("BG", rateUsUI.gameObject);
            rateUsUI.Tran_Board = board.transform;
            rateUsUI.coinPos = Ui("CoinPos", board).transform;
            Button("RateUS", board, rateUsUI.RateUS);
            Button("Close", board, rateUsUI.Close);
        }

        void BuildGameOver()
        {
            gameOverUI = Ui<GameOverUI>("GameOverUI", canvas, false);
            ctrl.gameOverUI = gameOverUI;
            var go = gameOverUI.gameObject;
            // The Images holder is created inactive, and its five images are stored in order as
            // Image0 to Image4.
            var images = Ui("Images", go, false);
            gameOverUI.images = new Image[5];
            for (int i = 0; i < 5; i++) gameOverUI.images[i] = Ui<Image>("Image" + i, images);

            var board = Ui("Board", go);
            gameOverUI.levelText = Label("levelText", board);
            gameOverUI.successRoot = Ui("Success", board);
            gameOverUI.failedRoot = Ui("Failed", board);
            gameOverUI.LevelPass = Ui("LevelPass", board);
            gameOverUI.LevelFail = Ui("LevelFail", board);
            var score = Ui("Score", board);
            var best = Ui("Best", board);
            // lanrorelScores holds the Score and Best transforms, the same objects that hold
            // curScore and hightScore.
            gameOverUI.lanrorelScores = new[] { score.transform, best.transform };
            gameOverUI.curScore = Label("curScore", score);
            gameOverUI.hightScore = Label("hightScore", best);
            gameOverUI.progresstext = Label("progresstext", board);
            gameOverUI.getDiamind = Label("getDiamind", board);

            var buttons = Ui("Buttons", go);
            gameOverUI.aniTrans = new[] { board.transform, buttons.transform };
            Button("Restart", buttons, ctrl.Restart);
            // nextBtn keeps the Button component, while failMainmenuBtn keeps only its GameObject.
            gameOverUI.nextBtn = Button("NextLevel", buttons, ctrl.NextLevel);
            gameOverUI.failMainmenuBtn = Button("MainMenu", buttons, ctrl.MainMenu).gameObject;
            Button("GetDiamind", buttons, gameOverUI.GetDiamind);
            Button("GetDiamind3", buttons, gameOverUI.GetDiamind3);
            // Kept hidden by GameOverUI: no method of the game shows it.
            gameOverUI.continueBtn = Ui<Button>("Continue", buttons);
        }

        void BuildRevive()
        {
            reviveUI = Ui<ReviveUI>("ReviveUI", canvas, false);
            ctrl.reviveUI = reviveUI;
            reviveUI.reviveTime = 5;
            reviveUI.reviveSpeed = 1;
            var board = Ui("Board", reviveUI.gameObject);
            reviveUI.image = Ui<Image>("Countdown", board);
            reviveUI.animator = reviveUI.image.gameObject.AddComponent<Animator>();
            reviveUI.zuanshiBtn = Button("CoinContinue", board, reviveUI.CoinContinue);
            // The diamond-continue button holds both the CoinEnough and CoinNotEnough children.
            reviveUI.zuanshiEnough = Ui("CoinEnough", reviveUI.zuanshiBtn.gameObject);
            reviveUI.zuanshiNoenough = Ui("CoinNotEnough", reviveUI.zuanshiBtn.gameObject);
            var buttons = Ui("Buttons", reviveUI.gameObject);
            reviveUI.aniTrans = new[] { board.transform, buttons.transform };
            // The advert-continue and cancel buttons are stored as GameObjects, not as Button
            // components.
            reviveUI.adRevive = Button("ADContinue", buttons, reviveUI.ADContinue).gameObject;
            reviveUI.cancleRevive = Button("Cancle", buttons, reviveUI.Cancle).gameObject;
        }
    }
}

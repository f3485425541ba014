/*
 * Builds the bump-ball mode as a tree under its own root and hands that root to the controller.
 * The eleven materials come first, because both the obstacle prefabs and the platform use them.
 * After them come the player, its camera, the music channel, and last the panels, each created
 * inactive under one PanelManager object. No button handlers are attached here. The obstacle
 * prefabs and the coin image are placed under assets.
 */
using BumpBall;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public partial class HubScene
    {
        /// <summary>Root of the cqpz (BumpBall) mode: world, level, player and its panels.</summary>
        public GameObject cqpz;
        public LevelGenerator cqpzLevel;
        public Movement cqpzPlayer;

        /// <summary>
        /// The cqpz mode: GameManager with its finish line, LevelGenerator (14 obstacle prefabs, 11 materials),
        /// the player, its camera, the platform, the music channel, and the panels under PanelManager with the
        /// child names their Awake looks up. The panels bind their own buttons in Start.
        /// </summary>
        partial void BuildCqpz()
        {
            // The root starts inactive and is stored as cqpzMode on the controller.
            cqpz = Obj("CqpzMode", null, false);
            ctrl.cqpzMode = cqpz;

            var finish = Obj("FinishObj", cqpz);
            // The finish collider is solid, and the player also has one. So "hit Player FinishObj"
            // sends OnCollisionEnter to both sides.
            finish.AddComponent<Collider>();
            Obj<GameManager>("GameManager", cqpz).FinishObj = finish;

            // Enemy colours of the six schemes (0-5), four unused slots, the friends' yellow (10).
            var colors = new[] { Color.red, new Color(1, 0, 1), new Color(0, 1, 1), Color.green, Color.blue, Color.white };
            var mats = new Material[11];
            for (int i = 0; i < 11; i++)
                mats[i] = i < 6 ? Mat("Enemy" + i, colors[i]) : Mat(i == 10 ? "Friend" : "Spare" + i, i == 10 ? Color.yellow : Color.black);
            cqpzLevel = Obj<LevelGenerator>("LevelGenerator", cqpz);
            cqpzLevel.materials = mats;
            cqpzLevel.obstacles = new GameObject[14];
            for (int i = 0; i < 14; i++)
            {
                // The prefabs are named Obstacle0 to Obstacle13, but Hit matches the collider's
                // own object, which is always the child named "Obstacle".
                var prefab = Obj("Obstacle" + i, assets);
                // Child 0 gets the Obstacle script; "hit Player Obstacle" touches the nearest one.
                var body = Obj("Obstacle", prefab);
                // Every obstacle starts with mats[10], the friends' yellow.
                body.AddComponent<MeshRenderer>().sharedMaterial = mats[10];
                body.AddComponent<Rigidbody>();
                body.AddComponent<Collider>();
                cqpzLevel.obstacles[i] = prefab;
            }

            var platform = Obj<PlatfromColorManage>("Platform", cqpz);
            platform.platfrom = platform.gameObject.AddComponent<MeshRenderer>();
            platform.platfromMaterials = new Material[6];
            // Platform material i is enemy colour i taken halfway to black. For red (1, 0, 0),
            // Lerp at 0.5 gives (0.5, 0, 0).
            for (int i = 0; i < 6; i++) platform.platfromMaterials[i] = Mat("Platform" + i, Color.Lerp(colors[i], Color.black, 0.5f));

            cqpzPlayer = Obj<Movement>("Player", cqpz);
            // The player starts at z −14. The camera, at (0, 8, −20), is placed 6 units behind and
            // 8 above it.
            cqpzPlayer.transform.position = new Vector3(0, 0, -14);
            // Because the player has its own Collider, Hit also sends the reply message to the
            // obstacle or finish it touches.
            cqpzPlayer.gameObject.AddComponent<Collider>();
            cqpzPlayer.reviveEffect = Obj("ReviveEffect", cqpzPlayer.gameObject, false);
            var skins = cqpzPlayer.gameObject.AddComponent<PlayerSkinManage>();
            skins.trail = cqpzPlayer.gameObject.AddComponent<TrailRenderer>();
            // The trail is present but does not emit at start.
            skins.trail.emitting = false;
            skins.skins = new GameObject[4];
            // Only Skin0 starts active; Skin1 to Skin3 are created inactive.
            for (int i = 0; i < 4; i++) skins.skins[i] = Obj("Skin" + i, cqpzPlayer.gameObject, i == 0);

            var cam = Obj<CameraMovement>("CqpzCamera", cqpz);
            cam.transform.position = new Vector3(0, 8, -20);
            cam.gameObject.AddComponent<Camera>();

            var music = Obj<AudioManager>("AudioManager", cqpz);
            music.audioSources = new[] { music.gameObject.AddComponent<AudioSource>() };
            // 44100 samples at 44100 Hz on one channel make a one-second clip, and it is set to
            // loop.
            music.audioSources[0].clip = AudioClip.Create("CqpzMusic", 44100, 1, 44100, false);
            music.audioSources[0].loop = true;

            var ui = Obj("CqpzUI", cqpz);
            var panels = Obj<PanelManager>("Panels", ui).gameObject;

            // Each panel is created inactive and its children are built under it. Those children
            // are active themselves but stay hidden until the panel opens.
            var start = Ui<StartPanel>("StartPanel", panels, false).gameObject;
            var sound = Ui<Button>("SoundBtn", start).gameObject;
            Ui<Image>("MusicONImg", sound);
            Ui<Image>("MusicOffImg", sound);
            Ui<Button>("ShopEnterBtn", start);
            Ui<Button>("ExchangeBtn", start);
            Ui<Button>("WatchAdBtn", start);
            Label("StartPanelGoldCoinText", start);
            Ui<Image>("MaskPanel", start);

            var game = Ui<GamePanel>("GamePanel", panels, false).gameObject;
            // The level progress fill starts empty, at 0.
            Ui<Image>("GamePanelFill", game).fillAmount = 0;
            Label("GamePanelCurrent", game);
            Label("GamePanelNext", game);
            Label("GamePanelCoinText", game);

            var shop = Ui<SkinShopPanel>("SkinShopPanel", panels, false).gameObject;
            // The shop's coin text is kept in a variable because the coin effect at the end uses
            // its transform as the coins' target.
            var shopCoins = Label("SkinShopPanelCoinText", shop);
            Ui<Button>("LastSkinBtn", shop);
            Ui<Button>("NextSkinBtn", shop);
            Ui<Button>("CloseBtn", shop);
            // SelectSkinBtn is a plain object holding the Use and UnLock buttons, not a button
            // itself.
            var select = Ui("SelectSkinBtn", shop);
            Ui<Button>("SelectUseBtn", select);
            Ui<Button>("SelectUnLockBtn", select);
            Ui<Button>("ProductCoinBtn", shop);
            Ui<Image>("CoinCountImage", shop);

            var gift = Ui<GiftPanel>("GiftPanel", panels, false).gameObject;
            // The gift panel's controls sit one level deeper, under GiftPanelObject.
            var giftBox = Ui("GiftPanelObject", gift);
            Ui<Button>("GiftPanelBackBtn", giftBox);
            Ui<Button>("GiftPanelConfirmBtn", giftBox);
            Label("GiftPanelResultTipText", giftBox);
            Ui<InputField>("GiftPanelInputField", giftBox);

            var revive = Ui<GameReviePanel>("GameReviePanel", panels, false).gameObject;
            Ui<Button>("ReviveBtn", revive);
            Ui<Button>("RestartBtn", revive);
            Ui<Button>("CoinReviveBtn", revive);
            Label("LevelText", revive);
            Label("CountdownText", revive);
            Label("GoldCoinText", revive);

            var passAll = Ui<PassAllLevelPanel>("PassAllLevelPanel", panels, false).gameObject;
            Ui<Button>("ResetAllLevel", passAll);
            Ui<Button>("PlayAgain", passAll);

            var rate = Ui<RatePanel>("RatePanel", panels, false).gameObject;
            Ui<Button>("CancelBtn", rate);
            Ui<Button>("ConfirmBtn", rate);

            var effect = Obj<GetGlodCoinEffect>("CoinEffect", ui);
            // The coin image is placed under assets, as are the hub's own coin and diamond images.
            effect.coinPrefab = Ui<Image>("Coin", assets).gameObject;
            effect.coinTarget = shopCoins.transform;
        }
    }
}

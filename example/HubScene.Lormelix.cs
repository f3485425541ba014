/*
 * Builds the lormelix mode's object tree and wires it the way the editor would. One canvas object
 * carries the mode's GameController and UIManager. The title, game, finish and lose panels are
 * made under that canvas, registered on UIManager and wired by persistent listeners to controller
 * or panel methods. The player, camera, level manager and background manager sit under an inactive
 * root that is given to the hub controller. Level prefabs go under the inactive assets root, and
 * the background manager's private fields are filled by reflection through SetPrivate.
 */
using System.Reflection;
using lormelix;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public partial class HubScene
    {
        /// <summary>Root of the lormelix mode: its canvas with the panels, the player, levels and camera.</summary>
        public GameObject lormelixRoot;
        public lormelix.GameController lormelixCtrl;

        /// <summary>
        /// The lormelix mode: the canvas holding GameController, UIManager, CoinData and the
        /// panels Title, Game, Finish, Lose (each with canvas set); the player with three skins under "Skins";
        /// LevelManager with three level prefabs (width = x scale, a "Finish" trigger tagged Finish);
        /// BackgroundManager with three backgrounds; SoundManger (clip "Button"); the mode's camera.
        /// </summary>
        partial void BuildLormelix()
        {
            // Created inactive; the hub controller receives it as the lormelix mode's root.
            lormelixRoot = Obj("LormelixMode", null, false);
            ctrl.lormelixMode = lormelixRoot;
            var ui = Ui("LormelixCanvas", lormelixRoot);
            // gc and lormelixCtrl are the same component, and the rest of the method wires the UI
            // to it through gc.
            var gc = lormelixCtrl = ui.AddComponent<lormelix.GameController>();
            var manager = ui.AddComponent<lormelix.UIManager>();

            var sound = Obj<SoundManger>("SoundManger", lormelixRoot);
            sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
            // The clip has 4410 samples, one channel, at 44100 Hz, so it is 0.1 s long, and it is
            // the only entry in clips.
            sound.clips = new[] { AudioClip.Create("Button", 4410, 1, 44100, false) };

            var coins = Ui<CoinData>("CoinData", ui);
            coins.coinText = Label("CoinText", coins.gameObject);

            var title = manager.title = Ui<Title>("Title", ui, false);
            Button("SetGame", title.gameObject, gc.SetGame);
            gc.menuLevelText = Label("MenuLevel", title.gameObject);
            // Both sound-switch buttons have the same name and both call SoundSwitch; only the
            // "on" one starts active, and the "off" one is created hidden.
            gc.soundOn = Button("SoundSwitch", title.gameObject, gc.SoundSwitch).gameObject;
            Label("SoundOnText", gc.soundOn, "音效开");
            gc.soundOff = Button("SoundSwitch", title.gameObject, gc.SoundSwitch, false).gameObject;
            Label("SoundOffText", gc.soundOff, "音效关");

            var game = manager.game = Ui<Game>("Game", ui, false);
            game.timeSlider = Ui<Slider>("TimeSlider", game.gameObject);
            // This is a void listener, so OnSliderValueChanged runs on each slider change but
            // receives no value.
            UnityEventTools.AddVoidPersistentListener(game.timeSlider.onValueChanged, game.OnSliderValueChanged);
            game.timeText = Label("TimeText", game.gameObject);
            game.addCoin = Label("AddCoin", game.gameObject);
            game.addCoin.gameObject.SetActive(false);
            gc.gameLevelText = Label("GameLevel", game.gameObject);

            var finish = manager.finish = Ui<Finish>("Finish", ui, false);
            var f = finish.gameObject;
            finish.totalCoin = Label("TotalCoin", f);
            finish.totalTime = Label("TotalTime", f);
            gc.endLevelText = Label("EndLevel", f);
            gc.endBGImage = Ui<Image>("EndBG", f);
            // The try-skin and rate panels start hidden, while the coin effect starts active and
            // gets its ParticleSystem on the next line.
            finish.trySkinPanel = Ui<TrySkin>("TrySkin", f, false).gameObject;
            finish.rate = Ui<Rate>("Rate", f, false).gameObject;
            finish.coinEffect = Ui<CoinEffect>("CoinEffect", f).gameObject;
            finish.coinEffect.AddComponent<ParticleSystem>();
            Button("NextLevel", f, finish.NextLevel);
            Button("BackToMain", f, finish.BackToMain);
            finish.ADBtn = Button("FreeCoin", f, finish.FreeCoin).gameObject;
            Button("CheckTrySkin", f, finish.CheckTrySkin);

            var lose = manager.lose = Ui<Lose>("Lose", ui, false);
            Button("SetGame", lose.gameObject, gc.SetGame);
            Button("EndToHome", lose.gameObject, gc.EndToHome, true);
            // All four panels point at the same canvas object that holds the controller; this is
            // set once every panel exists.
            title.canvas = game.canvas = finish.canvas = lose.canvas = ui;

            // The no-coin panel is built under the inactive assets root, not under the canvas.
            gc.noCoinPanel = Ui("NoCoinPanel", assets);
            Label("NoCoinText", gc.noCoinPanel, "金币不足");
            gc.levelCompleteParticles = new[] { Obj<ParticleSystem>("Confetti", lormelixRoot), Obj<ParticleSystem>("Confetti2", lormelixRoot) };

            var player = gc.playerController = Obj<PlayerController>("LormelixPlayer", lormelixRoot);
            var p = player.gameObject;
            p.AddComponent<Collider>();
            player.playerMeshRenderer = p.AddComponent<MeshRenderer>();
            player.playerMeshRenderer.sharedMaterial = Mat("LormelixPlayer", Color.white);
            player.trailRenderer = p.AddComponent<TrailRenderer>();
            player.skinRoot = Obj("Skins", p);
            // Three empty skins, Skin0 to Skin2, go under Skins.
            for (int i = 0; i < 3; i++) Obj("Skin" + i, player.skinRoot);

            var cam = Obj<CameraController>("LormelixCamera", lormelixRoot);
            // Both camera points lie on x = 0: height 10 at z -4 and height 40 at z -19.
            cam.closestPos = new Vector3(0, 10, -4);
            cam.farthestPos = new Vector3(0, 40, -19);

            var levels = gc.levelManager = Obj<LevelManager>("LevelManager", lormelixRoot);
            levels.cameraController = cam;
            levels.levels = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                var level = Obj("LormelixLevel" + (i + 1), assets);
                // Size grows with the index on x and z while y stays 1: LormelixLevel1 is 4 by 4,
                // LormelixLevel2 is 5 by 5 and LormelixLevel3 is 6 by 6.
                level.transform.localScale = new Vector3(4 + i, 1, 4 + i);
                // Each level gets a child trigger collider named Finish and tagged Finish.
                var end = Obj<Collider>("Finish", level);
                end.isTrigger = true;
                end.gameObject.tag = "Finish";
                levels.levels[i] = level;
            }

            var backs = gc.backgroundManager = Obj<BackgroundManager>("BackgroundManager", lormelixRoot);
            var pictures = new GameObject[3];
            // The backgrounds start hidden, and Background0 is also given as preGameObject.
            for (int i = 0; i < 3; i++) pictures[i] = Obj("Background" + i, backs.gameObject, false);
            SetPrivate(backs, "backgrounds", pictures);
            SetPrivate(backs, "preGameObject", pictures[0]);
        }

        /// <summary>Sets a [SerializeField] private field, as the inspector does.</summary>
        static void SetPrivate(object target, string field, object value)
        {
            // The name is looked up among the private instance fields of the runtime type, so
            // private fields declared on a base class are not found. An unknown name makes
            // GetField return null, and then SetValue throws.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}

/*
 * Controls the game flow through menu, play, level complete and return home, switching panels
 * through UIManager and resetting the player, level and background between runs. Coins, the
 * current skin and the level index live in PlayerPrefs behind static properties, so each read goes
 * to storage and each coin change is saved at once. Static totals and counters pass values between
 * Game, Finish and this class. Level texts show LEVEL + 1, so a stored 0 appears as level 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace lormelix
{
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last GameController to wake is the one held here.
        /// </summary>
        public static GameController ins;

        #region Variables

        [Header(" Managers ")]
        public PlayerController playerController;
        public LevelManager levelManager;
        public BackgroundManager backgroundManager;

        [Header(" Level ")]
        [Header(" Texts ")]
        public Text menuLevelText;
        public Text gameLevelText;
        public Text endLevelText;

        [Header(" Particles ")]
        public ParticleSystem[] levelCompleteParticles;
        public GameObject soundOn;
        public GameObject soundOff;

        public Image endBGImage;

        /// <summary>
        /// Written by Game when its panel is disabled and read by Finish when it is enabled.
        /// </summary>
        public static float totalTime;
        public static int totalCoin;


        int gameCount = 0;

        /// <summary>
        /// Incremented by Finish on each enable and reset to zero by Finish.ShowNormal.
        /// </summary>
        public static int gameTimes;

        public static int openRedeem;
        public static int openSign;
        public GameObject noCoinPanel;
        public void ShowNoCoin(Transform trans)
        {
            // Each call adds another copy of the panel under trans, so repeated calls stack
            // copies.
            GameObject _no = Instantiate(noCoinPanel, trans);
        }
        #endregion

        private void Awake()
        {
            ins = this;
        }

        #region Unity Functions

        private void Start()
        {
            Application.targetFrameRate = 60;


            // Only a volume of exactly 1 counts as on; any other value shows the off icon,
            // matching the test in SoundSwitch.
            if (SoundManger.Instance.volume == 1)
            {
                soundOn.SetActive(true);
                soundOff.SetActive(false);
            }
            else
            {
                soundOn.SetActive(false);
                soundOff.SetActive(true);
            }
            SetMenu();
            playerController.SetRandomPlayerColor();
        }
        #endregion

        /// <summary>
        /// 是否观看广告
        /// </summary>
        public static bool HasAD
        {
            get
            {
                return false;
            }
        }

        public static int CurrentSkin
        {
            set
            {
                PlayerPrefs.SetInt("CurrentSkin", value);
            }
            get
            {
                return PlayerPrefs.GetInt("CurrentSkin", 0);
            }
        }
        /// <summary>
        /// With no saved value GetInt returns 0, so a new player starts at level index 0.
        /// </summary>
        public static int LEVEL
        {
            set
            {
                PlayerPrefs.SetInt("LEVEL", value);
            }
            get
            {
                return PlayerPrefs.GetInt("LEVEL");
            }
        }

        IEnumerator ShowBanner()
        {
            yield return new WaitForSecondsRealtime(1.0f);
        }
        static int COINS;
        /// <summary>
        /// The getter reloads COINS from PlayerPrefs on every read, so the static field only caches
        /// the last read; the setter saves at once, and its log line reads the value back through
        /// the getter.
        /// </summary>
        public static int Coins
        {
            set
            {
                COINS = value;
                PlayerPrefs.SetInt("COINS", COINS);
                PlayerPrefs.Save();
                Debug.Log("coins  " + Coins);
            }
            get
            {
                COINS = PlayerPrefs.GetInt("COINS", 0);
                return COINS;
            }
        }


        public int soundCount = 0;
        public void SoundSwitch()
        {
            TJGsa.Param param = new TJGsa.Param();
            if (SoundManger.Instance.volume == 1)
            {
                SoundManger.Instance.closeSound();
                soundOn.SetActive(false);
                soundOff.SetActive(true);
                
                param.id = "SoundOff";
            }
            else
            {
                SoundManger.Instance.openSound();
                soundOn.SetActive(true);
                soundOff.SetActive(false);
                param.id = "SoundOn";
            }
            soundCount++;
            TJGsa.Event(param);
        }

        private void Update()
        {
            
        }

        #region Other Functions

        public void SetMenu()
        {
            playerController.isMoving = true;
            playerController.isStart = false;
            menuLevelText.text = "(第 " + (LEVEL + 1) + " 关)";

        }
        public void SetGame()
        {
            Debug.Log("关卡" + (LEVEL + 1) + "开始");
            TJGsa.LevelStart(new TJGsa.Param() { id = "level" + (LEVEL + 1) });
            UIManager.instance.Open<Game>();
            UIManager.instance.Close<Title>();
            UIManager.instance.Close<Lose>();
            // isMoving false and isStart true mark play, the reverse of what SetMenu sets.
            playerController.isMoving = false;
            playerController.isStart = true;
            gameLevelText.text = "关卡 " + (LEVEL + 1);

            SoundManger.Instance.PlaySound("Button");
        }

        public void SetLevelComplete()
        {
            // LEVEL is logged and reported here without adding 1, unlike in SetGame.
            Debug.Log("关卡" + LEVEL + "完成");
            TJGsa.LevelFinish(new TJGsa.Param() { id = "level" + LEVEL });
            UIManager.instance.Close<Game>();

            lanrorel.JZGameCtrl.ins.GameOver(true);
            endLevelText.text = (LEVEL ).ToString();
            // The end background takes the player's current material colour.
            endBGImage.color = playerController.playerMeshRenderer.material.color;

            for (int i = 0; i < levelCompleteParticles.Length; i++)
            {
                levelCompleteParticles[i].Play();
            }

            gameCount += 1;
        }

        /// <summary>
        /// Finish and Game are closed before SetGame opens Game again; the player's colour, running
        /// tweens and trail are reset around spawning the new level and background.
        /// </summary>
        public void SpawnNextLevel()
        {
            playerController.SetRandomPlayerColor();
            playerController.gameObject.transform.DOKill();
            UIManager.instance.Close<Finish>();
            UIManager.instance.Close<Game>();
            SetGame();
            levelManager.SpawnNextLevel();
            backgroundManager.SetRandomBackground();
            playerController.trailRenderer.Clear();
            
        }

        /// <summary>
        /// With openTitle false the title panel stays closed; otherwise this follows
        /// SpawnNextLevel's reset but returns to the menu state through SetMenu instead of starting
        /// play.
        /// </summary>
        public void EndToHome(bool openTitle = true)
        {
            TJGsa.Event(new TJGsa.Param() { id = "BackHome" });
            UIManager.instance.Close<Finish>();
            UIManager.instance.Close<Lose>();
            UIManager.instance.Close<Game>();
            if (openTitle)
                UIManager.instance.Open<Title>();
            playerController.SetRandomPlayerColor();
            levelManager.SpawnNextLevel();
            backgroundManager.SetRandomBackground();
            SetMenu();
        }
        #endregion
    }
}

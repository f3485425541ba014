/*
 * Acts as the hub for a multi-mode game. It owns the title, in-game, game-over and revive screens,
 * switches which mode root is active, and routes the game-over buttons (restart, next level, main
 * menu) to each mode's own controller once the game-over panel has finished closing. Coins, level
 * and high score are static properties stored directly in PlayerPrefs, so any code can change them
 * without an instance. The mode-start methods close the title screen first and switch mode inside
 * its callback.
 */
using System.Collections.Generic;
using BumpBall;
using UnityEngine;
using Random = UnityEngine.Random;

namespace lanrorel
{
    public class JZGameCtrl : MonoBehaviour
    {
        private static JZGameCtrl _ins;
        public  MapRoot  mapRoot;
        public  BallMove ballMove;

        public GameMode currentGameMode;

        public GameType gameType;

        /// <summary>
        /// Returns the instance assigned in Awake; if read before that, it looks up the scene
        /// object named JZUICamera and caches its component.
        /// </summary>
        public static JZGameCtrl ins
        {
            get
            {
                if (_ins == null)
                {
                    _ins = GameObject.Find("JZUICamera").GetComponent<JZGameCtrl>();
                }

                return _ins;
            }
            set { _ins = value; }
        }

        public TitleUI    titleUI;
        public GameOverUI gameOverUI;
        public MainUI     mainUI;
        public ReviveUI   reviveUI;
        public CoinUnit coinUnit;
        public GameObject lanrorelMode;
        public GameObject lormelixMode;
        public GameObject cqpzMode;
        public GameObject stackballMode;
        

        /// <summary>
        /// Every write saves at once and, when a UIManager exists, refreshes the diamond display,
        /// so Coin += n costs one PlayerPrefs read and one write. It reads as 0 when nothing is
        /// saved.
        /// </summary>
        public static int Coin
        {
            get
            {
                return PlayerPrefs.GetInt("JZGameCtrlCoin", 0);
            }
            set
            {
                PlayerPrefs.SetInt("JZGameCtrlCoin", value);
                if (UIManager.Instance != null)
                {
                    ((MainPanel) UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateDiamonds();
                }
                
            }
        }
        
        /// <summary>
        /// Reads as 1 when nothing is saved.
        /// </summary>
        public static int Level
        {
            get
            {
                return PlayerPrefs.GetInt("LANRORELLevel",1);
            }
            set {
                PlayerPrefs.SetInt("LANRORELLevel",value);
            }
        }

        
        /// <summary>
        /// An unsaved high score reads as 0, so any positive first score replaces it in SetScore.
        /// </summary>
        public static int HeighScore
        {
            get
            {
                return PlayerPrefs.GetInt("HeighScore");
            }
            set {
                PlayerPrefs.SetInt("HeighScore",value);
            }
        }
        

        /// <summary>
        /// Score-mode end: closes the in-game UI and sets the score before Open, because Open sends
        /// curScore's text in its tracking event.
        /// </summary>
        public void GameOver(int score, bool iswin,float progress,int hitLevel)
        {
            mainUI.Close();
            gameOverUI.SetScore(score);
            gameOverUI.Open(iswin,progress,hitLevel);
        }


        /// <summary>
        /// Flat-reward end for the other modes; the in-game UI is left as it is.
        /// </summary>
        public void GameOver(bool iswin = false)
        {
            gameOverUI.Open(iswin);
        }

        /// <summary>
        /// For lanrorel the map is rebuilt right away, behind the closing panel. Each mode's
        /// follow-up waits for Close's callback, so it starts only after the panel is hidden; a
        /// mode with no branch gets only the close.
        /// </summary>
        public void Restart()
        {
            SoundControl.Instance.PlaySound("ButtonClick");

            
            if (currentGameMode==GameMode.lanrorel)
            {
                mapRoot.CreateMap();
            }

            gameOverUI.Close(() =>
            {
                if (currentGameMode==GameMode.lanrorel)
                {
                    mainUI.Open();
                }
                else if (currentGameMode == GameMode.lormelix)
                {
                    lormelix.GameController.ins.EndToHome(true);
                }
                else if (currentGameMode == GameMode.cqpz)
                {
                    GameManager.RestartGame();
                    PanelManager.mInstance.OpenPanel(PanelManager.mSceneNameEnum.StartPanel);
                }else if (currentGameMode == GameMode.stackball)
                {
                    GameChangeManager.ins.SetGameScene();
                }
                
            });
        }

        
        
         /// <summary>
         /// cqpz gets two steps: NextLevelsButton before the panel closes and SetNectLevel after
         /// it. lanrorel rebuilds the map first, then picks new random colors before reopening the
         /// in-game UI.
         /// </summary>
         public void NextLevel()
        {
            SoundControl.Instance.PlaySound("ButtonClick");
            if (currentGameMode==GameMode.lanrorel)
            {
                mapRoot.CreateMap();
            }
            else if (currentGameMode==GameMode.cqpz)
            {
                GameManager.gm.NextLevelsButton();
            }

            gameOverUI.Close(() =>
            {
            
                if (currentGameMode==GameMode.lanrorel)
                {
                    ColorManager.ins.RandomColor();
                    mainUI.Open();
                }
                else if (currentGameMode == GameMode.lormelix)
                {
                    lormelix.GameController.ins.EndToHome(true);
                }
                else if (currentGameMode == GameMode.cqpz)
                {
                    GameManager.gm.SetNectLevel();
                }else if (currentGameMode == GameMode.stackball)
                {
                    GameChangeManager.ins.SetGameScene();
                }
            });
        }
        
      /// <summary>
      /// For cqpz, the outcome stored by GameOverUI.Open decides whether the level advances (win)
      /// or restarts (loss) before its panels are hidden. After the panel closes, the current
      /// mode's root is switched off, or for stackball its level is destroyed and the banner
      /// removed. Then the title opens and the in-game UI closes.
      /// </summary>
      public void MainMenu()
        {
            SoundControl.Instance.PlaySound("ButtonClick");
            if (currentGameMode==GameMode.lormelix)
            {
                lormelix.GameController.ins.EndToHome(false);
            }else if (currentGameMode==GameMode.cqpz)
            {
                if (GameOverUI.cqpzNeedCreate)
                {
                    GameManager.gm.NextLevelsButton();
                }
                else
                {
                    GameManager.RestartGame();
                }
                
                PanelManager.mInstance.HideAllPanel();
            }
            gameOverUI.Close(() =>
            {
                if (currentGameMode==GameMode.lanrorel)
                {
                    lanrorelMode.SetActive(false);
                }

                if (currentGameMode == GameMode.stackball)
                {
                    GameChangeManager.ins.DestoryLevel();
                    Ads.ins.RemoverBanner();
                }
                
                if (currentGameMode==GameMode.cqpz)
                {
                    cqpzMode.SetActive(false);
                }

                
                titleUI.Open();
                mainUI.Close();
            });
        }

        
        /// <summary>
        /// The mode switch, map build and UI open wait for the title to finish closing; the start
        /// event is sent at once.
        /// </summary>
        public void StartBall()
        {
            SoundControl.Instance.PlaySound("ButtonClick");
            titleUI.Close(() =>
            {
                ChangeMode(GameMode.lanrorel);
                mapRoot.CreateMap();
                mainUI.Open();
            });
            
            TJGsa.Event(new TJGsa.Param
            {
                id = "n_start_1"
            });
        }

        /// <summary>
        /// Sets the singleton before other code can reach ins through the scene lookup. On one
        /// store channel it queries existing purchases; for each one whose name matches a coin
        /// product it grants that amount and consumes the purchase, and it skips names that match
        /// none.
        /// </summary>
        void Awake()
        {
            _ins = this;
            
            if (TJApp.channel.Equals("huawei"))
            {
                TJIap.Param queryParam = new TJIap.Param();
                // Names are compared exactly, so a restored product named for 700 coins adds 700
                // through coinUnit and is then passed to TJIap.Consume.
                queryParam.cbi.Add<List<TJIap.Param>>(VELMENEX.DevKit.EventType.结束, (List<TJIap.Param> p) => {
                    Debug.Log(115);
                    foreach (TJIap.Param @param in p)
                    {
                        Debug.Log("恢复购买：" + param.product.name);
                        if (param.product.name.Equals("金币300"))
                        {
                            coinUnit.AddCoin(300, Vector3.zero,0);
                            TJIap.Consume(param);
                        }
                        if (param.product.name.Equals("金币700"))
                        {
                            coinUnit.AddCoin(700, Vector3.zero,0);
                            TJIap.Consume(param);
                        }
                        if (param.product.name.Equals("金币2000"))
                        {
                            coinUnit.AddCoin(2000, Vector3.zero,0);
                            TJIap.Consume(param);
                        }
                        if (param.product.name.Equals("金币4500"))
                        {
                            coinUnit.AddCoin(4500, Vector3.zero,0);
                            TJIap.Consume(param);
                        }
                    }
                });
                TJIap.QueryAll(queryParam);
            }
        }

        // Start is called before the first frame update
        void Start()
        {
            // Puts the UI in its title state. gameOverUI.Close has no callback here, so its panel
            // simply ends hidden after the shrink tweens.
            mainUI.Close();
            titleUI.Open();
            gameOverUI.Close();
            // The banner waits one timer unit and appears only for game types with ads.
            TimerManager.AddDelayTimer("WaitBanner",1, (args => 
            {
                if (gameType==GameType.hasADhasPay||gameType==GameType.hasADnoPay)
                {
                    TJAds.ShowBanner();
                }
            }));
        }


        public void OpenRevive()
        {
            reviveUI.Open();
        }


        public void CloseRevive()
        {
            SoundControl.Instance.PlaySound("ButtonClick");
            reviveUI.Close(null);
        }
        

        private void Update()
        {
            // Unity reports the Android back button as Escape, so either one quits the app.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                TJApp.Quit();
            }
        }


        /// <summary>
        /// Only the root matching the mode stays active. stackballMode may be unassigned, and is
        /// then skipped.
        /// </summary>
        public void ChangeMode(GameMode gameMode)
        {
            currentGameMode = gameMode;
            lanrorelMode.SetActive(gameMode == GameMode.lanrorel);
            lormelixMode.SetActive(gameMode == GameMode.lormelix);
            cqpzMode.SetActive(gameMode == GameMode.cqpz);
            if (stackballMode!=null)
            {
                stackballMode.SetActive(gameMode == GameMode.stackball);
            }
        }

        public void StartLormelixMode()
        {
            SoundControl.Instance.PlaySound("ButtonClick");
            titleUI.Close(() =>
            {
                ChangeMode(GameMode.lormelix);
                lormelix.UIManager.instance.Open<lormelix.Title>();
                
            });
            TJGsa.Event(new TJGsa.Param
            {
                id = "n_start_3"
            });
        }


        public void StartCQPZMode()
        {
            SoundControl.Instance.PlaySound("ButtonClick");
            titleUI.Close(() =>
            {
                
                ChangeMode(GameMode.cqpz);
                PanelManager.mInstance.OpenPanel(PanelManager.mSceneNameEnum.StartPanel);
            });
            TJGsa.Event(new TJGsa.Param
            {
                id = "n_start_2"
            });
        }


        /// <summary>
        /// Unlike the other starters, this sends no tracking event and plays the click sound after
        /// requesting the close.
        /// </summary>
        public void StartStuckBallMode()
        {
            titleUI.Close(() =>
            {
                ChangeMode(GameMode.stackball);
                
                

            });
            SoundControl.Instance.PlaySound("ButtonClick");
        }


        /// <summary>
        /// Returns false for game types without ads. Otherwise it returns the ad SDK's reward
        /// readiness, except on one channel, where the result is always true.
        /// </summary>
        public bool CheckCanShowVedio()
        {
            bool ret = false;
            if (ins.gameType==GameType.hasADhasPay||ins.gameType==GameType.hasADnoPay)
            {
                ret = TJAds.RewardReady();
                if (!string.IsNullOrEmpty(TJApp.channel)&&TJApp.channel.Equals("4399"))
                {
                    ret = true;
                }

            }

            return ret;
        }
    }
}

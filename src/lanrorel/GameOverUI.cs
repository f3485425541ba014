/*
 * Shows the end-of-round panel for several game modes, fills in the score, progress and diamond
 * reward, and pays that reward out when a button handler runs. One Open overload serves the mode
 * with per-round scores and hit levels, and the other serves the remaining modes with a flat
 * reward. Both reset needAddCoin, scale in aniTrans with staggered delays, send a tracking event
 * and may show an ad. Close reverses the animation, deactivates the panel after the last tween
 * ends, then runs the caller's callback. The closing flag and the panel's active state keep Open
 * and Close from running twice while a panel is up or animating.
 */
using System;
using BallProject;
using BumpBall;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace lanrorel
{
    public class GameOverUI : MonoBehaviour
    {
        public Text        levelText;
        public Image[]     images;
        public Button      continueBtn;
        public Button      nextBtn;
        public Transform[] lanrorelScores;
        public Transform[] aniTrans;
        /// <summary>
        /// Set by Close while the shrink tweens run, so a second Close is ignored; both Open
        /// overloads clear it.
        /// </summary>
        public bool closing;
        public GameObject successRoot;
        public GameObject failedRoot;
        public Text       progresstext;
        public Text       getDiamind;
        public GameObject LevelPass;
        public GameObject LevelFail;
        public GameObject failMainmenuBtn;
        
        /// <summary>
        /// Counts ad-eligible panel openings; ShowIncent shows an ad on odd values, so on the
        /// second, fourth and later openings.
        /// </summary>
        public int incentCount;
        
        /// <summary>
        /// Set by the flat-reward Open to whether the round was won; JZGameCtrl.MainMenu reads it
        /// to choose between advancing and restarting the level.
        /// </summary>
        public static bool cqpzNeedCreate;


        /// <summary>
        /// Diamond amount pending for this panel; every Open zeroes it, GetDiamind pays it once and
        /// GetDiamind3 pays it three times.
        /// </summary>
        public int needAddCoin;
        /// <summary>
        /// Expects at least five images, with images[0]'s parent as their container. Each image
        /// pops from zero to a random scale between 0.8 and 1 over 0.1 to 0.2 s, then takes the
        /// road or ball color from ColorManager.
        /// </summary>
        public void PlayUIAni()
        {
            images[0].transform.parent.gameObject.SetActive(true);
            for (int i = 0; i < images.Length; i++)
            {
                images[i].transform.localScale = Vector3.zero;
                images[i].transform.DOScale(Vector3.one*Random.Range(0.8f,1.0f),Random.Range(0.1f,0.2f));
            }

            images[0].color = ColorManager.ins.roadColor;
            images[1].color = ColorManager.ins.ballColor;
            images[2].color = ColorManager.ins.ballColor;
            images[3].color = ColorManager.ins.roadColor;
            images[4].color = ColorManager.ins.ballColor;
        }


        public void ShowIncent()
        {
            // Ads only run for game types that have ads. The count increments after the check, so
            // the first call sees 0 and skips, and the second sees 1 and shows.
            if (JZGameCtrl.ins.gameType==GameType.hasADhasPay||JZGameCtrl.ins.gameType==GameType.hasADnoPay)
            {
                if (incentCount%2==1)
                {
                    TJAds.ShowNormal();
                }
                incentCount++;
            }
        }
        /// <summary>
        /// Score-mode variant that returns at once if the panel is already active. A win increments
        /// and saves the level and refreshes the main panel's level label before the panel is
        /// shown.
        /// </summary>
        public void Open(bool isWin,float progress=0,int hitLevel = 0)
        {
            if (base.gameObject.activeInHierarchy)
            {
                return;
            }
            needAddCoin = 0;
            failMainmenuBtn.SetActive(!isWin);
            if (isWin)
            {
                JZGameCtrl.Level++;
                PlayerPrefs.SetInt("LANROREL_level",JZGameCtrl.Level);
                ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateLevelTxt();
            }
            LevelPass.SetActive(false);
            LevelFail.SetActive(false);
            for (int i = 0; i < lanrorelScores.Length; i++)
            {
                lanrorelScores[i].gameObject.SetActive(true);
            }
            if (isWin)
            {
                TaskPanel.AddTaskCount(TaskPanel.Task.TaskType.normalGame3Times,1);
                TaskPanel.AddTaskCount(TaskPanel.Task.TaskType.play8Games,1);
            }
            successRoot.SetActive(isWin);
            failedRoot.SetActive(!isWin);
            continueBtn.gameObject.SetActive(false);
            nextBtn.gameObject.SetActive(isWin);
            // Progress is a 0 to 1 fraction truncated to whole percent: 0.456 gives (int)45.6 =
            // 45, shown as 45%.
            progresstext.text = "当前完成 "+((int)(progress*100))+"%";
            getDiamind.text = "+"+GetRewardByHitlevel(hitLevel);
            Debug.Log(GetRewardByHitlevel(hitLevel));
            // needAddCoin was zeroed above, so it ends equal to the hit-level reward; hitLevel 2
            // gives 4.
            needAddCoin += GetRewardByHitlevel(hitLevel);
            
            for (int i = 0; i < aniTrans.Length; i++)
            {
                aniTrans[i].localScale = Vector3.zero;
                // Each element waits 0.2 s plus 0.1 s per index, so three elements start at 0.2,
                // 0.3 and 0.4 s.
                aniTrans[i].DOScale(Vector3.one,0.2f).SetEase(Ease.OutBack).SetDelay(0.2f+0.1f*i);
            }

            closing = false;
            base.gameObject.SetActive(true);
            this.PlayUIAni();
            TJGsa.Param gsEvenParam = new TJGsa.Param
            {
                id = "n_score"
            };
            // The payload is the text already in curScore, so SetScore must run before this, as
            // JZGameCtrl.GameOver does.
            gsEvenParam.dic.Add(isWin ? "1_finish" : "1_fail", curScore.text);
            TJGsa.Event(gsEvenParam);
            ShowIncent();
        }


        /// <summary>
        /// Flat-reward variant for the other modes. It hides the per-score transforms and the
        /// images' parent, shows the pass or fail banner, and records the outcome in cqpzNeedCreate
        /// for MainMenu.
        /// </summary>
        public void Open(bool isWin)
        {
            if (base.gameObject.activeInHierarchy)
            {
                return;
            }
            failMainmenuBtn.SetActive(!isWin);
            needAddCoin = 0;
            cqpzNeedCreate = isWin;
            for (int i = 0; i < lanrorelScores.Length; i++)
            {
                lanrorelScores[i].gameObject.SetActive(false);
            }
            if (isWin)
            {
                TaskPanel.AddTaskCount(TaskPanel.Task.TaskType.play8Games,1);
            }
            LevelPass.SetActive(isWin);
            LevelFail.SetActive(!isWin);
            successRoot.SetActive(isWin);
            failedRoot.SetActive(!isWin);
            continueBtn.gameObject.SetActive(false);
            nextBtn.gameObject.SetActive(isWin);
            progresstext.gameObject.SetActive(false);
            for (int i = 0; i < aniTrans.Length; i++)
            {
                aniTrans[i].localScale = Vector3.zero;
                aniTrans[i].DOScale(Vector3.one,0.2f).SetEase(Ease.OutBack).SetDelay(0.2f+0.1f*i);
            }

            closing = false;
            images[0].transform.parent.gameObject.SetActive(false);
            base.gameObject.SetActive(true);
            TJGsa.Param gsEvenParam = new TJGsa.Param();
            gsEvenParam.id = "n_score";
            // Every branch sets a reward of 5. The lormelix branch also stops the player
            // controller, and the non-stackball branches add a mode-tagged outcome entry. The
            // stackball branch shows its zero-based level index plus one (index 0 shows 1) and
            // sends the event with no entry.
            if (JZGameCtrl.ins.currentGameMode == GameMode.lormelix)
            {
                getDiamind.text = "+"+5;
                needAddCoin = 5;
                lormelix.GameController.ins.playerController.isMoving = true;
                lormelix.GameController.ins.playerController.isStart = false;
                if (isWin)
                {
                    TaskPanel.AddTaskCount(TaskPanel.Task.TaskType.play8lxjm,1);
                }
                gsEvenParam.dic.Add(isWin? "3_finish" : "3_fail","解谜模式");

            }
            else if(JZGameCtrl.ins.currentGameMode == GameMode.stackball)
            {
                getDiamind.text = "+"+5;
                needAddCoin = 5;
                levelText.text = (BallProject.GameController.CurrentLevelIndex+1).ToString();
            }
            else
            {
                getDiamind.text = "+"+5;
                needAddCoin = 5;
                if (isWin)
                {
                    TaskPanel.AddTaskCount(TaskPanel.Task.TaskType.play3cqpz,1);
                }
                gsEvenParam.dic.Add(isWin? "2_finish" : "2_fail","碰撞模式");

            }

            TJGsa.Event(gsEvenParam);

            ShowIncent();

        }


        /// <summary>
        /// Maps hit level to diamonds: 1 gives 5, 2 gives 4, 3 gives 3, and anything else,
        /// including 0 or negatives, gives 2.
        /// </summary>
        public int GetRewardByHitlevel(int hitLevel)
        {
            switch (hitLevel)
            {
                case 1:
                    return 5;
                case 2:
                    return 4;
                case 3:
                    return 3;
                default:
                    return 2;
            }
                
            
        }
        
      
        
        /// <summary>
        /// Does nothing if a close is already running. The shared index counter makes only the
        /// callback that brings it to aniTrans.Length deactivate the panel and run action, so the
        /// action runs after the last staggered tween, about 0.1 × (n − 1) + 0.2 s in.
        /// </summary>
        public void Close(Action action = null)
        {
            if (closing)
            {
                return;
            }
            images[0].transform.parent.gameObject.SetActive(false);
            closing = true;
            int index = 0;
            for (int i = 0; i < aniTrans.Length; i++)
            {
                aniTrans[i].DOScale(Vector3.zero, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f * i).OnComplete(() =>
                {
                    if (++index == aniTrans.Length)
                    {
                        gameObject.SetActive(false);
                        if (action != null)
                        {
                            action.Invoke();
                        }
                    }
                });
            }
        }

        public Text hightScore;
        
        public Text curScore;


        


        /// <summary>
        /// Raises the persisted high score when it is beaten: with a stored 100 and CurScore 120 it
        /// saves 120 and shows 120 in both labels. A tie or lower score leaves it unchanged.
        /// </summary>
        public void SetScore(int CurScore)
        {
            if (CurScore > JZGameCtrl.HeighScore)
            {
                JZGameCtrl.HeighScore = CurScore;
            }
            curScore.text =$"{CurScore}";
            hightScore.text = $"{JZGameCtrl.HeighScore}";
        }

        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void GetDiamind()
        {
            // Pays the pending amount once, plays the diamond effect and returns to the main menu.
            JZGameCtrl.Coin += needAddCoin;
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100, Vector3.zero, 0);
            JZGameCtrl.ins.MainMenu();
        }
        
        public void GetDiamind3()
        {
            // The tripled payout and the menu return happen only inside the rewarded-ad callback;
            // this method pays nothing on its own.
            MrAdManager.Instance.ShowIncent(() =>
            {
                JZGameCtrl.Coin += needAddCoin*3;
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100, Vector3.zero, 0);
                JZGameCtrl.ins.MainMenu();
            }, null, true);
        }
    }
}

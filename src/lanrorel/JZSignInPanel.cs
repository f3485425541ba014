/*
 * Runs a seven-slot daily sign-in popup. On enable it finds its child widgets, fades and scales
 * the board in, and marks each slot as signed, claimable or locked. Those states come from a
 * running sign-in count and the time of the last sign-in. SignIn and ADSignIn both go through
 * Sign, which raises the count through SignIn(Action<int>), pays coins for the cycle day through
 * coinUnit, sends an analytics event and updates the slot's markers. The count and last time are
 * static, shared by every instance and loaded from PlayerPrefs by InitSignData, so that must run
 * before the panel first shows.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using lormelix;

namespace lanrorel
{
    public class JZSignInPanel : MonoBehaviour
    {
        /// <summary>
        /// Slot roots for the seven days, found as children named "1" to "7"; slot i is day i+1 of
        /// the cycle.
        /// </summary>
        private GameObject[] signRoot;
        /// <summary>
        /// Cached at enable: true when a sign-in already happened today; it decides which buttons
        /// are shown.
        /// </summary>
        private bool signState = false;

        private CanvasGroup CG;
        private Transform Tran_Board;

        private Button Open;
        private Button BtnAD;



        /// <summary>
        /// The slot that was in the canSign state at the last enable; both sign-in paths pay out on
        /// and mark this slot. When today is already signed no slot qualifies and it keeps its old
        /// value, but the buttons that use it are hidden then.
        /// </summary>
        private GameObject activeRoot;
        enum DayState
        {
            signed,
            canSign,
            canNotSign
        }
        public CoinUnit coinUnit;
        public TitleUI titleUI;
        /// <summary>
        /// Cycle day of the latest sign-in, where 0 stands for the seventh day.
        /// </summary>
        private int lastIndex;
        private GameObject lastRoot;
        /// <summary>
        /// The signed slot's CoinFactory child, used by AddCoin as the start position of the coin
        /// effect; it is set inside the Sign callback before AddCoin runs.
        /// </summary>
        private GameObject coinFactory;
        void OnEnable()
        {
            bool showVideo = JZGameCtrl.ins.CheckCanShowVedio();
            CG = gameObject.FindChild<CanvasGroup>("CG");
            Tran_Board = gameObject.FindChild<Transform>("BG");
            // The board starts at zero scale so the tween below grows it to full size.
            Tran_Board.localScale = Vector3.zero;

            // Killing earlier tweens on the group stops a close fade still in progress from
            // fighting this fade-in.
            CG.DOKill();
            CG.alpha = 0;
            // SetUpdate(true) runs these tweens on unscaled time, so they still play when
            // Time.timeScale is 0.
            CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
            Tran_Board.DOScale(1, 0.2f).SetUpdate(true).SetEase(Ease.OutCubic);

            Open = gameObject.FindChild<Button>("Open");
            BtnAD = gameObject.FindChild<Button>("BtnAD");

            signRoot = new GameObject[7];
            signState = CheckTodaySignInState();
            Open.gameObject.SetActive(!signState);
            BtnAD.gameObject.SetActive(showVideo && !signState);
            // When the ad button is shown, the free button moves left to sit beside it; otherwise
            // it takes the single-button position.
            if (showVideo && !signState)
            {
                Open.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-187, -278);
            }
            else
            {
                Open.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(13, -278);
            }


            for (int i = 0; i < signRoot.Length; i++)
            {
                signRoot[i] = gameObject.FindChild((i + 1).ToString());
                GameObject curRoot = signRoot[i];
                // Example: with SignDay 9 and no sign-in today, 9 % 7 = 2, so slots 0 and 1 show
                // HasGet, slot 2 (child "3") shows Get, and the rest show neither.
                DayState curState = CheckDayState(i);
                curRoot.FindChild("HasGet").SetActive(curState == DayState.signed);
                if (curState == DayState.canSign)
                {
                    activeRoot = curRoot;
                }
                curRoot.FindChild("Get").SetActive(curState == DayState.canSign);
            }

        }

        public void CloseSign()
        {
            // titleUI is asked to recheck the sign state before the fade-out starts.
            titleUI.CheckSignState();
            CG.DOKill();
            CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InQuad);
            // The object is deactivated only when the scale-out finishes, so OnEnable runs again
            // the next time the panel is shown.
            Tran_Board.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }

        public void SignIn()
        {
            // Free path, paid at the normal rate of 1.
            Sign(activeRoot, 1);
        }

        public void ADSignIn()
        {
            TJAds.Param p = new TJAds.Param();

            // Only the reward-granted event signs in, at double rate; the no-reward and no-ad
            // events only log, so the buttons stay visible.
            p.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
            {
                Sign(activeRoot, 2);

            });
            p.extraAd = true;
            p.cbi.Add(VELMENEX.DevKit.EventType.不发奖励,() =>
            {
                Debug.Log("没有广告");
            });
             p.cbi.Add(VELMENEX.DevKit.EventType.没有广告,() =>
             {
                 Debug.Log("没有广告");
               
             });
            
          TJAds.ShowReward(p);
        }

        void Sign(GameObject root,int rate = 1)
        {
            lastRoot = root;
            // Both buttons are hidden before paying, so a second tap cannot start another sign-in
            // from this panel.
            Open.gameObject.SetActive(false);
            BtnAD.gameObject.SetActive(false);
            SignIn(delegate (int days)
            {
                // days is the new total, and mod 7 gives the cycle day, with 0 as the seventh.
                // Example: a total of 10 gives 3, paying 100 × rate; a total of 7 gives 0, paying
                // 1000 × rate and setting UnLockSkin15.
                int d = days % 7;

                lastIndex = d;

                coinFactory = root.FindChild("CoinFactory");

                switch (d)
                {
                    case 1:
                        AddCoin(20 * rate);
                        break;
                    case 2:
                        AddCoin(50 * rate);
                        break;
                    case 3:
                        AddCoin(100 * rate);
                        break;
                    case 4:
                        AddCoin(250 * rate);
                        break;
                    case 5:
                        AddCoin(450 * rate);
                        break;
                    case 6:
                        AddCoin(600 * rate);
                        break;
                    case 0:
                        AddCoin(1000 * rate);
                        PlayerPrefs.SetInt("UnLockSkin" + 15, 1);
                        break;
                }
                
              
                // The analytics event reports the day as 1 to 7, so 0 is sent as 7.
                if (d == 0)
                { 
                    
                    d = 7;
                }
                TJGsa.Param p = new TJGsa.Param();
                p.id = "n_signin";
                // The key "claim" marks a normal sign-in and "double" the ad-rewarded one.
                if(rate==1)
                p.dic.Add("claim", d.ToString());
                else
                p.dic.Add("double", d.ToString());
                TJGsa.Event(p);      
                
          


                root.FindChild("HasGet").SetActive(true);
                root.FindChild("Get").SetActive(false);
             
            });
        }

        DayState CheckDayState(int index)
        {
            // Before today's sign-in, SignDay % 7 is the index of the next slot to claim, and
            // lower slots are done this cycle. Missed calendar days do not reset the count; the
            // cycle simply continues.
            if (!CheckTodaySignInState())
            {
                if (index == SignDay % 7)
                    return DayState.canSign;

                if (index < SignDay % 7)
                    return DayState.signed;

                return DayState.canNotSign;
            }

            // Once today is signed, (SignDay - 1) % 7 + 1 is the number of days signed this cycle,
            // today's included: 1 to 7, so after the seventh sign-in every slot shows as signed.
            if (index < (SignDay - 1) % 7 + 1)
                return DayState.signed;

            return DayState.canNotSign;

        }

        /// <summary>
        /// Returns the 1-based cycle day to show: the day just signed if today is done, otherwise
        /// the next one. Example: SignDay 7 signed today gives 7; not yet signed gives 1.
        /// </summary>
        int GetToDay()
        {
            int day = SignDay % 7;

            if (CheckTodaySignInState())
                return (SignDay - 1) % 7 + 1;
            else
                return day + 1;
        }

        //累计的已签到日期
        private static int SignDay;
        private static long lastSignTime = 0;
        private static long GameFirstTime;


        /// <summary>
        /// Loads the shared count and the last sign-in ticks; a missing or unparsable time leaves
        /// lastSignTime at 0, which reads as not signed today.
        /// </summary>
        public static void InitSignData()
        {
            SignDay = PlayerPrefs.GetInt("SignDay");
            long.TryParse(PlayerPrefs.GetString("lastSignTime"), out lastSignTime);
        }

        //检查对应时间的签到状态
        public static bool CheckTodaySignInState()
        {
            // True only when the stored ticks fall on today's local calendar date; a zero time
            // means no sign-in yet.
            if (lastSignTime == 0)
                return false;
            DateTime laster = new DateTime(lastSignTime);
            if (System.DateTime.Now.Date == laster.Date)
                return true;
            return false;
        }

        public void SignIn(Action<int> callBack)
        {
            // The callback sees the new total before the time is stored, so inside it
            // CheckTodaySignInState still reports the earlier state. Both values are written to
            // PlayerPrefs only after the callback returns.
            SignDay += 1;
            callBack.Invoke(SignDay);
            lastSignTime = System.DateTime.Now.Ticks;
            PlayerPrefs.SetString("lastSignTime", lastSignTime.ToString());
            PlayerPrefs.SetInt("SignDay", SignDay);
        }



        private void AddCoin(int coinCount)
        {
            // Coins start from the signed slot's CoinFactory position, so coinFactory must be
            // assigned before this call.
            coinUnit.AddCoin(coinCount, coinFactory.transform.position, 0);
        }

        private int GetCoin()
        {
            return 0;
        }
    }
}

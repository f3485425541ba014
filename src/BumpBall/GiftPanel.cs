/*
 * Redeems typed gift codes for coins. The confirm button calls ExchangeGift, which requires a
 * 10-character code, strips its five-letter prefix and parses the remaining digits with IntParse.
 * For the two recognised prefixes it adds 10 or 20 coins, once per prefix, and records each grant
 * in PlayerPrefs. Opening and closing animate the scale of the inner GiftPanelObject, and the
 * panel is hidden only after the shrink finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
namespace BumpBall
{
    /// <summary>
    /// 兑换金币界面
    /// </summary>
    public class GiftPanel : SceneCtrl
    {
        private Button GiftPanelBackBtn;     // 关闭按钮
        private Button ConfirmBtn;           // 确定按钮
        private InputField Input;            // 输入框

        private Text TipText;                // 提示文本

        private GameObject GiftPanelObject;  // 界面对象
        private void Awake()
        {
            this.GiftPanelBackBtn = Extensions.FindChild<Button>(base.gameObject, "GiftPanelBackBtn");
            this.ConfirmBtn       = Extensions.FindChild<Button>(base.gameObject, "GiftPanelConfirmBtn");
            this.TipText          = Extensions.FindChild<Text>(base.gameObject, "GiftPanelResultTipText");
            this.Input            = Extensions.FindChild<InputField>(base.gameObject, "GiftPanelInputField");
            this.GiftPanelObject  = Extensions.FindChild(base.gameObject, "GiftPanelObject");
        }
        private void OnEnable()
        {
            this.GiftPanelObject.transform.DOScale(Vector3.zero, 0);
            this.GiftPanelObject.transform.DOScale(Vector3.one, 0.2f).SetUpdate(true).OnStart(delegate
            {

            }).SetEase(Ease.OutBack);
        }
        private void OnDisable()
        {
        }
        private void Start()
        {
            BindButton(ConfirmBtn, delegate
            {
                this.ExchangeGift();
            });

            BindButton(GiftPanelBackBtn, delegate
            {
                // The shrink runs on GiftPanelObject, and HidePanel is called only from
                // OnComplete, so the close animation finishes before the panel disappears.
                this.GiftPanelObject.transform.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(delegate
                {
                    PanelManager.mInstance.HidePanel();

                });
            });
        }
        private void Update()
        {

        }
        /// <summary>
        /// Lenient integer parse: null or empty input returns defaultValue, surrounding whitespace
        /// is trimmed, and non-numeric text also returns defaultValue. For example, "00123" gives
        /// 123 and "12a45" gives 0.
        /// </summary>
        public static int IntParse(string value, int defaultValue = 0)
        {
            if (string.IsNullOrEmpty(value)) return defaultValue;
            value = value.Trim();
            if (int.TryParse(value, out var result)) return result;
            return defaultValue;
        }
        /// <summary>
        /// Stored as the strings True or False through bool.ToString and read back with bool.Parse;
        /// a missing key reads as false.
        /// </summary>
        public static bool HasGive_20_CoinGift { get { return bool.Parse(PlayerPrefs.GetString("HasGive_20_CoinGift", false.ToString())); } set { PlayerPrefs.SetString("HasGive_20_CoinGift", value.ToString()); Debug.Log(value.ToString() + "-------"); } }
        public static bool HasGive_10_CoinGift { get { return bool.Parse(PlayerPrefs.GetString("HasGive_10_CoinGift", false.ToString())); } set { PlayerPrefs.SetString("HasGive_10_CoinGift", value.ToString()); Debug.Log(value.ToString() + "-------"); } }

        /// <summary>
        /// 兑换金币礼包
        /// </summary>
        public void ExchangeGift()
        {
            Debug.Log("输入的值是：" + this.Input.text);
            int giveNumber = 0;
            System.String giftCode = this.Input.text;
            // Length is checked first, so anything other than exactly 10 characters, including an
            // empty field, is rejected here.
            if (giftCode.Length != 10)
            {
                this.TipText.text = "输入兑换码错误";
                TJApp.ShowToast("输入兑换码错误");
                return;
            }

            if (giftCode.StartsWith("ACQPZ"))
            {
                // Replace removes every occurrence of the prefix, so for a valid code the five
                // characters after it remain: ACQPZ00123 leaves 00123, which parses to 123.
                giveNumber = IntParse(giftCode.Replace("ACQPZ", ""));
                Debug.Log("ACQPZ" + giveNumber);
            }
            if (giftCode.StartsWith("BCQPZ"))
            {
                giveNumber = IntParse(giftCode.Replace("BCQPZ", ""));
                Debug.Log("BCQPZ" + giveNumber);
            }
            if (giftCode.StartsWith("CCQPZ"))
            {
                giveNumber = IntParse(giftCode.Replace("CCQPZ", ""));
                Debug.Log("CCQPZ" + giveNumber);
            }
            if (string.IsNullOrEmpty(this.Input.text))
            {
                this.TipText.text = "请输入兑换码";
                TJApp.ShowToast("请输入兑换码");
                return;
            }

            // The number only has to fall between 1 and 99999 and does not change the reward.
            // ACQPZ00000 parses to 0 and falls through to the error message.
            if (giftCode.StartsWith("ACQPZ") && giveNumber >= 1 && giveNumber <= 99999)
            {
                Debug.Log("---" + HasGive_10_CoinGift); ;
                // One grant per prefix: once this flag is set, every later code with this prefix
                // is refused, whatever its digits.
                if (HasGive_10_CoinGift == true)
                {
                    this.TipText.text = "此兑换码已经解锁过";
                    TJApp.ShowToast("此兑换码已经解锁过");
                    return;
                }
                this.TipText.text = "10金币解锁成功";
                TJApp.ShowToast("10金币解锁成功");
                GameDataManage.GoldCoin += 10;
                HasGive_10_CoinGift = true;
            }
            else if (giftCode.StartsWith("BCQPZ") && giveNumber >= 1 && giveNumber <= 99999)
            {
                Debug.Log("---" + HasGive_20_CoinGift); ;
                if (HasGive_20_CoinGift == true)
                {
                    this.TipText.text = "此兑换码已经解锁过";
                    TJApp.ShowToast("此兑换码已经解锁过");
                    return;
                }
                this.TipText.text = "20金币解锁成功";
                TJApp.ShowToast("20金币解锁成功");
                GameDataManage.GoldCoin += 20;
                HasGive_20_CoinGift = true;
            }
            else
            {
                this.TipText.text = "输入兑换码错误";
                TJApp.ShowToast("输入兑换码错误");
            }
        }
    }
}

/*
 * Drives one shop tile for a ball skin. Init finds the tile's state overlays and hooks its click
 * handler. CheckState picks one ItemState from PlayerPrefs and fixed skin ids, and SyncItemState
 * shows only the overlay for that state. A click equips the skin when it is unlocked or in trial,
 * then passes the state and price to showModle and selects the tile in jZShopPanel. Equip writes
 * UsingSkin, refreshes the previously equipped tile through jZShopPanel.itemInfos and notifies
 * jZSkinManager.
 */
using UnityEngine.UI;
using UnityEngine;


namespace lanrorel
{
    [System.Serializable]
    public class ItemInfo
    {
        public int coin;//小球需要的金币数目
        public int tryCount;//试用胜利次数 如果在规定时间内试用胜利次数到达，则该小球解锁
    }


    public class SkinItem : MonoBehaviour
    {
        public enum ItemState
        {
            _using,//使用中
            _trying,//试用中
            _canUse,//已经解锁
            _lock,//上锁
            _lockBySign,//签到解锁
            _lockByduihuanma,//兑换码解锁
            _lockByhaoping,//好评解锁
        };
        /// <summary>
        /// The current state, changed only through SetItemState so the overlays stay in step with
        /// it.
        /// </summary>
        ItemState itemState;

        public GameObject _sign;//已签到
        public GameObject _use;//可使用显示
        public GameObject _try;//试用中显示
        public GameObject _using;//已经使用
        public GameObject _locked;//加锁中显示
        public GameObject _lockedBySign;//签到解锁
        public GameObject _lockedByDuihuanma;//兑换码解锁
        public GameObject _lockByhaoping;//好评解锁
        public Image _image;//小球图片

        /// <summary>
        /// Skin id, used as the PlayerPrefs key suffix, as the UsingSkin value and as the index
        /// into jZShopPanel.itemInfos.
        /// </summary>
        int index;
        public ShowModle showModle;
        public ItemInfo itemInfo;

        public JZShopPanel jZShopPanel;

        public JZSkinManager jZSkinManager;



        //控制状态水显示与否
        public void SetItemState(ItemState _itemState)
        {
            itemState = _itemState;
            SyncItemState();
        }


        //同步状态
        public void SyncItemState()
        {

            // Only the overlay matching the single current state is shown; _sign is not touched
            // here.
            _try.SetActive(itemState == ItemState._trying);
            _use.SetActive(itemState == ItemState._canUse);
            _using.SetActive(itemState == ItemState._using);
            _locked.SetActive(itemState == ItemState._lock);
            _lockedBySign.SetActive(itemState == ItemState._lockBySign);
            _lockedByDuihuanma.SetActive(itemState == ItemState._lockByduihuanma);

            _lockByhaoping.SetActive(itemState == ItemState._lockByhaoping);
        }

        public void Init(int _index, ShowModle _showModle, ItemInfo _itemInfo, Sprite _sprite)
        {
            index = _index;
            showModle = _showModle;
            // Overlays are looked up by child name, replacing any references assigned in the
            // Inspector.
            _use = gameObject.FindChild("use");
            _try = gameObject.FindChild("try");
            _using = gameObject.FindChild("using");
            _locked = gameObject.FindChild("locked");
            _lockedBySign = gameObject.FindChild("lockedBySign");
            _lockedByDuihuanma = gameObject.FindChild("lockedByDuihuanma");
            _lockByhaoping = gameObject.FindChild("lockByhaoping");
            _image = gameObject.FindChild<Image>("SP");
            _image.sprite = _sprite;
            // SetNativeSize sizes the image to the sprite's own pixel dimensions.
            _image.SetNativeSize();
            itemInfo = _itemInfo;
            CheckState();
            var onClick = gameObject.GetComponent<Button>().onClick;
            // Clearing listeners first stops repeated Init calls from stacking OnClick handlers.
            onClick.RemoveAllListeners();
            onClick.AddListener(OnClick);
        }

        //装备小球
        public void Equip()
        {


            // A missing key reads as 0, so the first equip treats skin 0 as the previously used
            // one.
            int lastUse = PlayerPrefs.GetInt("UsingSkin");

            PlayerPrefs.SetInt("UsingSkin", index);


            if (index != lastUse)
            {

                // itemInfos is indexed by skin id, so its order must match the ids for the old
                // tile to drop its in-use overlay.
                jZShopPanel.itemInfos[lastUse].CheckState();


            }
            CheckState();

            jZSkinManager.SkinChanged();

            TJGsa.Param p = new TJGsa.Param();
            p.id = "n_skin";
            p.dic.Add("set", index.ToString());
       
            TJGsa.Event(p);
        }

        public void CheckState()
        {
            // Checks run in priority order and the first match wins: equipped, unlocked, the fixed
            // special locks for ids 12, 15 and 24, an active trial, and otherwise the coin lock.
            // Skin 15, once unlocked by the seventh sign-in day, therefore shows as usable rather
            // than in its special lock state.
            if (CheckUsing(index))
            {
                SetItemState(ItemState._using);
                return;
            }

            if (CheckUnLock(index))
            {
                SetItemState(ItemState._canUse);
                return;
            }


            if (CheckUnLockBySign(index))
            {
                SetItemState(ItemState._lockBySign);
                return;
            }

            if (CheckUnLockByReedom(index))
            {
                SetItemState(ItemState._lockByduihuanma);
                return;
            }

            if (CheckUnLockByhaoping(index))
            {
                SetItemState(ItemState._lockByhaoping);
                return;
            }


            if (CheckInTry(index))
            {
                SetItemState(ItemState._trying);
                return;
            }




            SetItemState(ItemState._lock);
            // Only the coin lock shows a price, read from itemInfo.coin.
            _locked.GetComponentInChildren<Text>().text = itemInfo.coin.ToString();

        }

        public void OnClick()
        {

            // After the first Equip the skin counts as in use, so the second check cannot equip
            // again; an unlocked skin never counts as in trial anyway.
            if (CheckUnLock(index) && !CheckUsing(index))
            {
                Equip();
            }
            if (CheckInTry(index) && !CheckUsing(index))
            {
                Equip();
            }
            // itemState already reflects any equip done above, so showModle receives _using for a
            // skin just equipped.
            showModle.Show(index, itemState, itemInfo.coin, this);


            jZShopPanel.SetSelect(this);

        }




        private void Start()
        {

        }

        private void Update()
        {

        }



        public bool CheckUsing(int id)
        {
            if (PlayerPrefs.GetInt("UsingSkin", 0) == id)
            {
                return true;
            }
            return false;
        }
        public bool CheckUnLock(int id)
        {
            if (PlayerPrefs.GetInt("UnLockSkin" + id, 0) == 1)
            {
                return true;
            }
            return false;
        }

        public bool CheckUnLockBySign(int id)
        {
            if (id == 12)
            {
                return true;
            }
            return false;
        }

        public bool CheckUnLockByReedom(int id)
        {
            if (id == 15)
            {
                return true;
            }
            return false;

        }

        public bool CheckUnLockByhaoping(int id)
        {
            if (id == 24)
            {
                return true;
            }
            return false;
        }

        public bool CheckInTry(int id)
        {
            // Unlocked skins never count as in trial.
            if (PlayerPrefs.GetInt("UnLockSkin" + id, 0) == 1)
            {
                return false;
            }
            string readyData = PlayerPrefs.GetString("BuffTimeSkin" + id);
            if (string.IsNullOrEmpty(readyData))
            {
                return false;
            }
            // The stored value is DateTime ticks; long.Parse throws on text that is not a number.
            long time = long.Parse(readyData);
            System.DateTime readyTime = new System.DateTime(time);
            // A trial lasts 60 minutes from the stored time: one started 30 minutes ago gives
            // true, one started 61 minutes ago gives false.
            if ((System.DateTime.Now - readyTime).TotalMinutes < 60)
            {
                return true;
            }
            return false;
        }

    }
}

using UnityEngine;

namespace lanrorel
{
    public class JZSkinManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start, so it is null until this object's Start has run.
        /// </summary>
        public static JZSkinManager jZSkinManager;
        public GameObject[] skins;

        public Sprite[] skinSprites;

        public ItemInfo[] itemInfos;

        public System.Action changeAction;
        // Start is called before the first frame update
        void Start()
        {
            // Marks skin 0 as unlocked on every start.
            PlayerPrefs.SetInt("UnLockSkin" + 0, 1);
            jZSkinManager = this;
        }

        public void SkinChanged()
        {
            if (changeAction != null)
            {
                changeAction();
            }

        }

        // Update is called once per frame
        void Update()
        {
            
        }
    }
}

/*
 * Shows one skin model at a time and turns the trail on or off. Start shows the saved selected
 * skin.
 */
using UnityEngine;

namespace BumpBall
{
    /// <summary>
    /// 玩家皮肤与拖尾
    /// </summary>
    public class PlayerSkinManage : MonoSingleMode<PlayerSkinManage>
    {
        public GameObject[] skins;             // 皮肤模型，下标为皮肤id
        public TrailRenderer trail;            // 拖尾

        private void Start()
        {
            ChangePlayerSkin(GameDataManage.GetCurrentSelectSkin());
        }

        /// <summary>
        /// 显示皮肤；超出范围的下标绕回另一端，返回显示的下标
        /// </summary>
        public int ChangePlayerSkin(int index)
        {
            // The wrap is one step only: with 4 skins, -1 gives 3 and 4 gives 0, but -5 also gives
            // 3.
            if (index < 0)
            {
                index = skins.Length - 1;
            }
            else if (index >= skins.Length)
            {
                index = 0;
            }
            for (int i = 0; i < skins.Length; i++)
            {
                skins[i].SetActive(i == index);
            }
            // Returns the index actually shown, so a caller can keep it after a wrap.
            return index;
        }

        public void TrailShowTrail()
        {
            // Clearing before emitting stops a new trail from joining the old points.
            trail.Clear();
            trail.emitting = true;
        }

        public void TrailHideTrail()
        {
            trail.emitting = false;
            trail.Clear();
        }
    }
}

/*
 * Keeps the camera's x and y fixed and moves its z to follow the player's z at a fixed gap.
 */
using UnityEngine;

namespace BumpBall
{
    /// <summary>
    /// 相机沿前进方向跟随玩家
    /// </summary>
    public class CameraMovement : MonoSingleMode<CameraMovement>
    {
        private Vector3 startPos;              // 相机初始位置
        private float offsetZ;                 // 相机与玩家的前后距离

        protected override void Awake()
        {
            base.Awake();
            startPos = transform.position;
        }

        private void LateUpdate()
        {
            Vector3 pos = transform.position;
            // offsetZ is 0 until ResetCamera runs, so before that the camera sits level with the
            // player.
            pos.z = Movement.mInstance.transform.position.z + offsetZ;
            transform.position = pos;
        }

        /// <summary>
        /// 回到初始位置（玩家已复位）
        /// </summary>
        public void ResetCamera()
        {
            transform.position = startPos;
            // The player must already be reset: for example, a camera start z of -10 and a player
            // z of 0 give offsetZ -10.
            offsetZ = startPos.z - Movement.mInstance.transform.position.z;
        }
    }
}

/*
 * Drives the BumpBall player. Once GameManager reports the game started, it moves forward each
 * frame and follows a horizontal drag clamped to plus or minus maxX. An Enemy-tagged contact stops
 * the run and opens the revive panel while a revive is allowed, and otherwise reports failure.
 * Touching FinishObj reports a pass. GameReviveEvent restarts motion, and skin-shop spinning runs
 * whatever the game state.
 */
using lanrorel;
using UnityEngine;

namespace BumpBall
{
    /// <summary>
    /// 玩家：游戏开始后向前移动，拖动左右移动；碰到敌色障碍失败，碰到终点过关
    /// </summary>
    public class Movement : MonoSingleMode<Movement>
    {
        public float speed = 5f;               // 前进速度
        public float maxX = 4f;                // 左右移动范围
        public float rotateSpeed = 90f;        // 皮肤商店中的旋转速度
        public GameObject reviveEffect;        // 复活特效

        private Vector3 startPos;              // 出生位置
        private Vector3 downPos;               // 按下时的鼠标位置
        private float downX;                   // 按下时玩家的 x
        private bool isRotating;               // 是否在原地旋转

        protected override void Awake()
        {
            base.Awake();
            startPos = transform.position;
        }
        private void OnEnable()
        {
            // The player is subscribed only while enabled, so a disabled player ignores revive
            // events.
            GameManager.GameReviveEvent += ShowReviveEffect;
        }
        private void OnDisable()
        {
            GameManager.GameReviveEvent -= ShowReviveEffect;
        }

        private void Update()
        {
            if (isRotating)
            {
                // Spinning runs before the start check, so the shop can rotate the player while no
                // game is running.
                transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            }
            if (!GameManager.gm.boolGameStart)
            {
                return;
            }
            Vector3 pos = transform.position;
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                // The drag is measured from the press point and the x the player had then, not
                // from the last frame.
                downPos = Input.mousePosition;
                downX = pos.x;
            }
            // 每拖动 80 像素左右移动一个单位
            if (Input.GetKey(KeyCode.Mouse0))
            {
                // For example, with downX 0 a 160-pixel drag right gives x = 2, while a 400-pixel
                // drag gives 5, clamped to 4.
                pos.x = Mathf.Clamp(downX + (Input.mousePosition.x - downPos.x) / 80, -maxX, maxX);
            }
            pos.z += speed * Time.deltaTime;
            transform.position = pos;
        }

        /// <summary>
        /// 碰到敌色障碍：能复活时打开复活界面，否则失败；碰到终点过关。复活动画期间不算碰撞
        /// </summary>
        private void OnCollisionEnter(Collision collision)
        {
            // Collisions are ignored before the start and while the revive animation plays.
            if (!GameManager.gm.boolGameStart || GameManager.gm.boolGameReviving)
            {
                return;
            }
            if (collision.gameObject.CompareTag("Enemy"))
            {
                // Clearing boolGameStart first makes later contacts return early, so revive or
                // fail is reported once.
                GameManager.gm.boolGameStart = false;
                if (GameManager.mCanGameRevive)
                {
                    JZGameCtrl.ins.OpenRevive();
                }
                else
                {
                    JZGameCtrl.ins.GameOver(false);
                }
            }
            else if (collision.gameObject == GameManager.gm.FinishObj)
            {
                GameManager.gm.boolGameStart = false;
                JZGameCtrl.ins.GameOver(true);
            }
        }

        /// <summary>
        /// 复活：显示复活特效，继续前进
        /// </summary>
        private void ShowReviveEffect()
        {
            reviveEffect.SetActive(true);
            // Setting boolGameStart again resumes forward motion and collision checks.
            GameManager.gm.boolGameStart = true;
        }

        public void HideReviveEffect()
        {
            reviveEffect.SetActive(false);
        }

        /// <summary>
        /// 回到出生位置
        /// </summary>
        public void ResetPlayer()
        {
            // CameraMovement.ResetCamera and GameManager.RefreshLevelSumLength read this position,
            // so they belong after this call.
            transform.position = startPos;
            transform.rotation = Quaternion.identity;
            reviveEffect.SetActive(false);
        }

        public void PlayerRotateAround()
        {
            isRotating = true;
        }

        public void PlayerStopRotateAround()
        {
            isRotating = false;
        }
    }
}

/*
 * Controls a ring placed at a random horizontal offset from a target point. One time in three it
 * swings left and right within about 1.8 units of that point. SetTargetPos must run first to set
 * the material, target and motion. FixedUpdate then rewrites the position from targetPos and
 * moveFloat on every step. OnBreak and GetBall stop the motion by zeroing speed and switch to the
 * break or collect visuals.
 */
using BumpBall;
using DG.Tweening;
using UnityEngine;

namespace lanrorel
{
    public class RingMove : MonoBehaviour
    {
        public Vector3 targetPos;
        bool moveRight;
        public float speed;
        public GameObject eff;

        public MeshRenderer SphereRenderer;

        /// <summary>
        /// Current horizontal offset from targetPos. It can pass 1.8 or -1.8 by up to one speed
        /// step before the direction flips.
        /// </summary>
        public float moveFloat;

        public GameObject breakObj;

        public void SetTargetPos(Vector3 pos,Material mat)
        {
            SphereRenderer.material = mat;

            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            // SetUpdate(true) makes the 0.2 second pop to scale 1.5 ignore Time.timeScale.
            transform.DOScale(1.5f, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);

            targetPos = pos;

            moveFloat = Random.Range(-1.8f, 1.8f);

            transform.position = targetPos + Vector3.right * moveFloat;
            // The ring starts moving outward toward the side it already sits on. An offset of
            // exactly 0 moves left.
            moveRight = moveFloat > 0 ? true : false;
            speed = 0;
            // Random.Range(0, 3) returns 0, 1 or 2, so one ring in three moves, at 0.04 units per
            // fixed step. A full sweep from -1.8 to 1.8 takes 90 steps.
            if (Random.Range(0, 3) == 0)
            {
                speed = 0.04f;
            }
        }

        void Start()
        {

        }

        private void FixedUpdate()
        {
            if (moveRight)
            {
                moveFloat += speed;
                if (moveFloat >= 1.8f)
                {
                    moveRight = false;
                }
            }
            else
            {
                moveFloat -= speed;
                if (moveFloat <= -1.8f)
                {
                    moveRight = true;
                }
            }
            // This is written on every step even at speed 0, which holds a still ring in place.
            transform.position = targetPos + Vector3.right * moveFloat;
        }

        public void OnBreak(bool closeCollider=false)
        {
            if (closeCollider)
            {
                CloseCollider();
            }

            GetComponent<MeshRenderer>().enabled = false;
            breakObj.SetActive(true);
            SoundControl.Instance.PlaySound("Break");
            speed = 0;
            SoundControl.Instance.PlayLargeZhendong();
        }

        public void CloseCollider()
        {
            GetComponent<Collider>().enabled = false;
        }

        public void GetBall(Material mat)
        {
            SoundControl.Instance.PlaySmallZhendong();
            speed = 0;
            SoundControl.Instance.PlaySound("Collect");
            // Sets the material on this object's own renderer, not on SphereRenderer.
            GetComponent<MeshRenderer>().material = mat;
            transform.DOScale(2f, 0.15f).SetUpdate(true);
            eff.SetActive(true);
        }
    }
}

/*
 * Moving end target that scores the ball's hit by its distance from the centre. FixedUpdate sweeps
 * it around targetPos by speed per fixed step and reverses once past ±3. OnHit is called from
 * BallMove's trigger: it freezes the target, passes the contact distance to GetScore, adds the
 * points to the ball's Score and task counters, and returns the band, which BallMove keeps as
 * hitLevel.
 */
using UnityEngine;

namespace lanrorel
{
    public class BaZi : MonoBehaviour
    {
        /// <summary>
        /// Rising band edges for the contact distance; each neighbouring pair forms one of bands 1
        /// to 5.
        /// </summary>
        public float[] dis = new float[]
        {
            0, 0.13f, 0.4f, 0.555f, 0.72f, 0.87f
        };

        public Vector3 targetPos;
        private bool moveRight;
        public float speed;
        public GameObject midPoint;
        public GameObject hitPoint;
        
        public MainUI mainUI;
        public void Init()
        {
            speed = 0.01f;
            hitEffect.gameObject.SetActive(false);
        }

        void Update()
        {
            
        }

        public GameObject hitEffect;

        public float moveFloat = 0;
        private void FixedUpdate()
        {
            if(moveRight)
            {
                moveFloat += speed;
                if (moveFloat >= 3)
                {
                    moveRight = false;
                }
            }
            else
            {
                moveFloat -= speed;
                if (moveFloat <= -3)
                {
                    moveRight = true;
                }
            }

            transform.localPosition = targetPos + Vector3.right * moveFloat;
        }

        public int OnHit(Vector3 point, int level, BallMove ballMove)
        {
            hitPoint.transform.position = point;
            SoundControl.Instance.PlaySound("TargetSplat",1);
            hitEffect.gameObject.SetActive(true);
            var p1 = hitPoint.transform.localPosition;
            var p2 = midPoint.transform.localPosition;
            // Dropping z measures the distance in local x and y only.
            p1.z = 0;
            p2.z = 0;
            // Zero speed stops the FixedUpdate sweep, so the target stays where it was hit.
            speed = 0;
            int hit = 0;
            var score = GetScore(Vector3.Distance(p1, p2), level, out hit);
            if (hit == 1)
            {
                TaskPanel.AddTaskCount(TaskPanel.Task.TaskType.hitOn1, 1);
            }
            ballMove.Score += score;
            TaskPanel.AddTaskCount(TaskPanel.Task.TaskType.Get700ScoreInNormalMode, score);
            mainUI.ShowEndScore(score, ballMove.Score, hit);
            return hit;
        }

        public int GetScore(float _dis, int level, out int hit)
        {
            // Distances above the last edge keep hit 4. Edges are inclusive and the first match
            // wins, so 0.13 is band 1. Example: 0.3 at level 2 falls in band 2, which is worth
            // 400.
            hit = 4;
            // 遍历距离数组dis
            for (int i = 0; i < dis.Length-1; i++)
            {
                // 如果距离落在当前区间内
                if (dis[i] <= _dis && _dis <= dis[i+1])
                {
                    hit = i+1;
                    break;
                }
            }

            switch (hit)
            {
                case 1:
                    return 300 * level;
                case 2:
                    return 200 * level;
                case 3:
                    return 200 * level;
                default:
                    return 100 * level;
            }
        }
    }
}

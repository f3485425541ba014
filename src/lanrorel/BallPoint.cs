/*
 * Pickup inside a ring: when BallMove touches it, it shrinks away over 0.1 s and passes the ball's
 * material on to its RingMove.
 */
using DG.Tweening;
using UnityEngine;

namespace lanrorel
{
    public class BallPoint : MonoBehaviour
    {
        public RingMove ringMove;
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void GetBall(Material mat)
        {
            transform.DOScale(Vector3.zero, 0.1f).SetEase(Ease.InBack);
            ringMove.GetBall(mat);
        }
    }
}

/*
 * Follows the ball. After yielding once at start, and then each fixed step while
 * BallMove.needCamMove is true, it turns toward lookTarget with lookOffset as the up vector and
 * moves to the ball position plus offset. Because the turn comes before the move, the camera is
 * aimed from its previous position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace lanrorel
{
    public class CamMove : MonoBehaviour
    {
        public CurvySpline curvySpline;
        Vector3 vector3;
        public BallMove ballMove;
        public Vector3 offset;
        public Vector3 lookOffset;
        public Transform lookTarget;
        IEnumerator Start()
        {
            yield return 2f;
            
            transform.LookAt(lookTarget,lookOffset);
            transform.position = ballMove.transform.position + offset;
        }
        
        void FixedUpdate()
        {
            if (ballMove.needCamMove)
            {
                UpdatePos();
            }
        }

        public void UpdatePos()
        {
            transform.LookAt(lookTarget,lookOffset);
            transform.position = ballMove.transform.position + offset;
        }
    }
}

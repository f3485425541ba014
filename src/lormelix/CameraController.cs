/*
 * Places the camera on the line from closestPos to farthestPos, split into fifteen equal steps, by
 * a width value.
 */
using UnityEngine;

namespace lormelix
{
    public class CameraController : MonoBehaviour
    {
        [Header(" Camera Settings ")]
        public Vector3 closestPos;
        public Vector3 farthestPos;
        private int steps = 15;

        [Header(" Distance Settings ")]
        private Vector3 dir = Vector3.zero;


        private void Start()
        {
            dir = (farthestPos - closestPos) / steps;
        }

        public void ConfigureCamera(int width)
        {
            if (dir.Equals(Vector3.zero))
            {
                Start();
            }
            // Width 1 gives closestPos and width 16 gives farthestPos; width 4 moves three steps
            // of (farthestPos - closestPos) / 15. Start runs here first if dir is still zero, so
            // early calls still get a step size.
            transform.position = closestPos + dir * (width - 1);
        }
    }
}

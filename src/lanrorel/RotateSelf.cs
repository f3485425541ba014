/*
 * Spins the object about its local Z axis by speed degrees on every fixed physics step.
 */
using UnityEngine;

namespace lanrorel
{
    public class RotateSelf : MonoBehaviour
    {
        public float speed = 2f;

        private void Start()
        {
        }

        private void FixedUpdate()
        {
            base.transform.Rotate(Vector3.forward * this.speed);
        }
    }
}

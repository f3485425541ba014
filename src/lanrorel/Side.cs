/*
 * A component that only holds a public RingMove reference; its Start and Update do nothing.
 */
using UnityEngine;

namespace lanrorel
{
    public class Side : MonoBehaviour
    {
        public RingMove ringMove;
        

        private void Start()
        {
           
        }

        private void Update()
        {
           
        }
    }
}

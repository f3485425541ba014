/*
 * Spawns a short-lived copy of obj 0.6 units above the ball's offsetXTran, then plays the Jump
 * sound and the small Zhendong feedback through SoundControl. PlayEffect2 does the same and then
 * calls ballRoot.AddCount.
 */
using UnityEngine;

namespace lanrorel
{
    public class PlayEff : MonoBehaviour
    {
        public GameObject obj;
        public BallMove ballRoot;
        void Start()
        {

        }

        public void PlayEffect()
        {
            var g = Instantiate(obj);
            var pos = ballRoot.offsetXTran.position;
            pos.y += 0.6f;
            g.transform.position = pos;
            // The spawned copy needs at least two children. The second one is tilted to -90 on X
            // and given a random Y spin, so repeated effects look different.
            g.transform.GetChild(1).eulerAngles = new Vector3(-90, Random.Range(0f, 360f), 0);
            g.SetActive(true);
            Destroy(g, 0.8f);
            SoundControl.Instance.PlaySmallZhendong();
            SoundControl.Instance.PlaySound("Jump");
        }

        public void PlayEffect2()
        {
            var g = Instantiate(obj);
            var pos = ballRoot.offsetXTran.position;
            pos.y += 0.6f;
            g.transform.position = pos;
            g.transform.GetChild(1).eulerAngles = new Vector3(-90, Random.Range(0f, 360f), 0);
            g.SetActive(true);
            Destroy(g, 0.8f);
            SoundControl.Instance.PlaySmallZhendong();
            SoundControl.Instance.PlaySound("Jump");
            ballRoot.AddCount();
        }

        void Update()
        {

        }
    }
}

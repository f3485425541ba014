using UnityEngine;

namespace lormelix
{
    public class PlayerController : MonoBehaviour
    {
        // isStart is true while a round is played; isMoving blocks the player outside it.
        public bool isMoving;
        public bool isStart;
        public MeshRenderer playerMeshRenderer;
        public TrailRenderer trailRenderer;
        // One child per skin; the one of GameController.CurrentSkin is shown.
        public GameObject skinRoot;

        private void OnEnable()
        {
            for (int i = 0; i < skinRoot.transform.childCount; i++)
            {
                skinRoot.transform.GetChild(i).gameObject.SetActive(i == GameController.CurrentSkin);
            }
        }

        public void SetRandomPlayerColor()
        {
            playerMeshRenderer.material.color = new Color(Random.value, Random.value, Random.value);
        }

        /// <summary>
        /// Reaching the level's finish advances the level before SetLevelComplete, once per round.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (!isStart || !other.CompareTag("Finish")) return;
            isStart = false;
            isMoving = true;
            GameController.LEVEL += 1;
            GameController.ins.SetLevelComplete();
        }
    }
}

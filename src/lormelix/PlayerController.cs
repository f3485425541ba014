using DG.Tweening;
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
        // A release this many pixels or more from the press is a swipe; one cell is 1 unit.
        public float swipeThreshold = 50;
        public float moveTime = 0.2f;
        private Vector3 downPos;

        private void OnEnable()
        {
            for (int i = 0; i < skinRoot.transform.childCount; i++)
            {
                skinRoot.transform.GetChild(i).gameObject.SetActive(i == GameController.CurrentSkin);
            }
        }

        /// <summary>
        /// A swipe during the round moves the player one cell: horizontal swipes along x, vertical
        /// ones along z. isMoving stays true until the move's tween completes.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                downPos = Input.mousePosition;
            }
            if (!Input.GetKeyUp(KeyCode.Mouse0) || !isStart || isMoving) return;
            Vector3 swipe = Input.mousePosition - downPos;
            if (swipe.magnitude < swipeThreshold) return;
            Vector3 step = Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y)
                ? new Vector3(swipe.x > 0 ? 1 : -1, 0, 0)
                : new Vector3(0, 0, swipe.y > 0 ? 1 : -1);
            isMoving = true;
            transform.DOMove(transform.position + step, moveTime).OnComplete(() => isMoving = false);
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

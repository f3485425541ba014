/*
 * Runs a tabbed help popup. Open fades in a child CanvasGroup, pops the board up from zero scale
 * and shows the first tab; Close reverses both and deactivates the object once the board has
 * shrunk.
 */
using UnityEngine;
using DG.Tweening;

namespace lanrorel
{
    public class JZHelpUI : MonoBehaviour
    {

        public GameObject[] activeTabs;
        public GameObject[] grayTabs;
        public GameObject[] panelRoot;

        CanvasGroup CG;
        Transform Tran_Board;
        /// <summary>
        /// Shows the page and highlighted tab at index and the gray tab for every other one;
        /// grayTabs and panelRoot need at least as many entries as activeTabs.
        /// </summary>
        public void ChangeTab(int index)
        {
            for (int i = 0; i < activeTabs.Length; i++)
            {
                activeTabs[i].SetActive(index == i);
                grayTabs[i].SetActive(index != i);
                panelRoot[i].SetActive(index == i);
            }
        }

        public void Open()
        {
            // The children are looked up on each Open and Close reuses them, so Close needs an
            // earlier Open.
            CG = gameObject.FindChild<CanvasGroup>("CG");
            Tran_Board = gameObject.FindChild<Transform>("BG");
            Tran_Board.localScale = Vector3.zero;
            CG.DOKill();
            CG.alpha = 0;
            // SetUpdate(true) runs these tweens on unscaled time, so they still play while
            // Time.timeScale is 0.
            CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
            Tran_Board.DOScale(1, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
            gameObject.SetActive(true);
            ChangeTab(0);
        }

        public void Close()
        {
            CG.DOKill();
            CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InQuart);
            Tran_Board.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            
        }
    }
}

/*
 * Shows and hides a settings panel by fading its CanvasGroup and scaling its board. It also
 * reports each sound or shake toggle to TJGsa.Event as an n_setting event. Open and Close run
 * their tweens with SetUpdate(true), so they ignore Time.timeScale and still play while the game
 * is paused.
 */
using DG.Tweening;
using UnityEngine;

namespace lanrorel
{
    public class Setting : MonoBehaviour
    {
        public CanvasGroup CG;

        public Transform Tran_Board;

        public GameObject soundOpen;
        public GameObject soundClose;
        public GameObject zhendongOpen;
        public GameObject zhendongClose;

        private void Start()
        {
           
        }

        public void Open()
        {
            CheckBtnState();
            base.gameObject.SetActive(true);
            // DOKill stops any fade still running on the group, such as one started by Close,
            // without completing it, so that fade's OnComplete cannot deactivate the panel after
            // it has reopened.
            this.CG.DOKill(false);
            this.CG.alpha = 0f;
            base.gameObject.SetActive(true);
            TweenSettingsExtensions.SetEase<Tweener>(TweenSettingsExtensions.SetUpdate<Tweener>(ShortcutExtensions46.DOFade(this.CG, 1f, 0.2f), true), Ease.Linear);
            // The board starts at zero scale, and OutBack overshoots slightly past one before
            // settling, which gives a 0.2 s pop-in.
            this.Tran_Board.localScale = Vector3.zero;
            TweenSettingsExtensions.SetEase<Tweener>(TweenSettingsExtensions.SetUpdate<Tweener>(ShortcutExtensions.DOScale(this.Tran_Board, Vector3.one, 0.2f), true), Ease.OutBack);
        }

        public void Close()
        {
            TweenSettingsExtensions.SetEase<Tweener>(TweenSettingsExtensions.SetUpdate<Tweener>(ShortcutExtensions.DOScale(this.Tran_Board, Vector3.zero, 0.2f), true), Ease.InBack);
            // Only the fade's completion deactivates the object, and both tweens last 0.2 s, so
            // the board has finished shrinking by then.
            TweenSettingsExtensions.OnComplete<Tweener>(TweenSettingsExtensions.SetEase<Tweener>(TweenSettingsExtensions.SetUpdate<Tweener>(ShortcutExtensions46.DOFade(this.CG, 0f, 0.2f), true), Ease.Linear), delegate ()
            {
                base.gameObject.SetActive(false);
            });
        }

        public void CheckBtnState()
        {
            
        }

        public void SetSoundState(bool open)
        {
            CheckBtnState();
            TJGsa.Param param = new TJGsa.Param
            {
                id = "n_setting"
            };
            // Each call sends one event whose dic holds a single key, music or shake, set to on or
            // off.
            param.dic.Add("music", (open ? "on" : "off"));
            TJGsa.Event(param);
        }

        public void SetZhendongState(bool open)
        {
            CheckBtnState();
            TJGsa.Param param = new TJGsa.Param
            {
                id = "n_setting"
            };
            param.dic.Add("shake", (open ? "on" : "off"));
            TJGsa.Event(param);
        }

        private void Update()
        {
        }
    }
}

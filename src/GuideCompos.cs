/*
 * Shows idle hints on the car-merge screen. Update adds up the time that CanShow stays true
 * (GameController sets it in SetMenu and clears it in SetGame) and enables the start-game
 * animation after 5 s. Any mouse or touch release hides every hint and restarts the count. The
 * remaining methods drive either a looping hand tween between two positions or a quick-buy hint,
 * and they share the sequence and isPlaying fields with Update.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class GuideCompos : MonoBehaviour
{
    public static GuideCompos _instance;
    public Transform composHand;
    public GameObject quickBuy;
    public GameObject StartGameAni;
    public GameObject Panel;

    private void Awake()
    {
        _instance = this;
    }

    private bool isPlaying = false;

    private float timer;

    public bool CanShow = false;
    // Use this for initialization
    void Start()
    {
    }

    List<Slot> composList;
    
    Tweener handTweener;
    private Sequence sequence;

    // Update is called once per frame
    void Update()
    {
        // The timed hint works only up to user level 30. It is suppressed when isGuide is above 2
        // and the config Guide value is "1".
        if (GameData.Instance.currentUserLevel <= 30)
        {
            if (!isPlaying)
            {
                if (CarGameController.Instance.isGuide > 2)
                {
                    if (GameData.Instance.waterParkMessage.Guide == "1")
                    {
                        return;
                    }
                }

                if (CanShow)
                {
                    timer += Time.deltaTime;
                    if (timer >= 5f)
                    {
                        StartGameAni.SetActive(true);

                    }
                }
                else
                {
                    StartGameAni.SetActive(false);
                    timer = 0;
                }
            }

        }

        // This check runs at every level. A release kills the looping tween without completing it
        // and clears isPlaying, so the idle count can start again.
        if (Input.GetMouseButtonUp(0))
        {
            timer = 0;
            if (sequence != null)
            {
                sequence.Kill(false);
            }
            isPlaying = false;
            composHand.gameObject.SetActive(false);
            quickBuy.SetActive(false);
            Panel.SetActive(false);
        }
    }

    private void CheckSameSlot()
    {
        Panel.SetActive(true);
        StartGameAni.SetActive(true);
    }

    void PlayComposAnim(Vector3 startPos, Vector3 endPos)
    {
        isPlaying = true;
        if (!composHand.gameObject.activeInHierarchy)
        {
            composHand.gameObject.SetActive(true);
        }
        composHand.position = startPos + new Vector3(0, 0, 0);
        //此处展示的位置是选中的两个车
        sequence = DOTween.Sequence();
        sequence.Append(composHand.DOMove(endPos + new Vector3(0, 0, 0), 1f).SetEase(Ease.InOutQuart));
        sequence.AppendInterval(0.5f);
        // -1 loops forever, so the sequence runs until a release in Update or PlayQuickAnim kills
        // it.
        sequence.SetLoops(-1);

        quickBuy.SetActive(false);
    }

    private void PlayQuickAnim()
    {
        if (sequence != null)
        {
            sequence.Kill(false);
        }
        isPlaying = true;
        composHand.gameObject.SetActive(false);
        quickBuy.SetActive(true);
    }

    //这里出来消掉的动画
    private void PlayDestroyCarAnim()
    {
        //选中位置是当前最小等级的位置
        PlayComposAnim(SlotPanel.Instance.FindMinCarSlot().transform.position, SlotPanel.Instance.trashObj.transform.position);
        //车卖掉的位置
    }
}

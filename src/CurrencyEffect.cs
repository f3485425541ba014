using DG.Tweening;
using UnityEngine;

/// <summary>
/// Flies currency icons to their counter on the main panel.
/// </summary>
public class CurrencyEffect : MonoBehaviour
{
    public enum CurrencyType
    {
        diamond
    }

    private static CurrencyEffect _ins;

    public GameObject diamondPrefab;

    // The diamond counter the icons fly to.
    public Transform diamondTarget;

    public int maxCount = 10;

    private void Awake()
    {
        _ins = this;
    }

    public static void PlayEffect(CurrencyType type, int count, Vector3 from, float delay = 0)
    {
        count = Mathf.Min(count, _ins.maxCount);
        for (int i = 0; i < count; i++)
        {
            GameObject icon = Instantiate(_ins.diamondPrefab, _ins.transform);
            icon.SetActive(true);
            icon.transform.position = from;
            icon.transform.DOMove(_ins.diamondTarget.position, 0.5f).SetDelay(delay + 0.05f * i).OnComplete(() =>
            {
                Destroy(icon);
            });
        }
    }
}

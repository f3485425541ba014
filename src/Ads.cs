using UnityEngine;

/// <summary>
/// The stackball mode's ad calls, made through the hub's ad manager.
/// </summary>
public class Ads : MonoBehaviour
{
    public static Ads ins;

    private void Awake()
    {
        ins = this;
    }

    /// <summary>
    /// Takes the banner away when the player leaves the stackball mode.
    /// </summary>
    public void RemoverBanner()
    {
        MrAdManager.Instance.CloseBanner();
    }
}

using lanrorel;
using UnityEngine.UI;

/// <summary>
/// The hub's top bar: diamonds (JZGameCtrl.Coin) and level (JZGameCtrl.Level).
/// </summary>
public class MainPanel : BasePanel
{
    public Text diamondsText;
    public Text levelText;

    private void OnEnable()
    {
        UpdateDiamonds();
        UpdateLevelTxt();
    }

    public void UpdateDiamonds()
    {
        diamondsText.text = JZGameCtrl.Coin.ToString();
    }

    public void UpdateLevelTxt()
    {
        levelText.text = JZGameCtrl.Level.ToString();
    }
}

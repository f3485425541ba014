/// <summary>
/// The diamonds the main panel shows are the hub's coins.
/// </summary>
public class GameData
{
    private static GameData _instance;

    public static GameData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameData();
            }
            return _instance;
        }
    }

    public int diamondsNum
    {
        get { return lanrorel.JZGameCtrl.Coin; }
        set { lanrorel.JZGameCtrl.Coin = value; }
    }
}

/// <summary>
/// 地图石头状态
/// </summary>
public enum StoneState
{
    left,  //目标距离中心点偏左0
    right,//目标距离中心点偏右1
    center,//目标距离中心点靠近中心半径2
    sides,//没有目标距离中心点3
}

public enum AiBigState
{
    Is,
    Not,
}

public enum AiSmallState
{
    Normal,
    Avoid,
    Knock,
    Hinder,
    fly,
}
/// <summary>
/// Handlers get the trigger or linker that fired, plus an untyped argument array whose layout the
/// caller and handler must agree on.
/// </summary>
public delegate void UserDelegateFun(UserDelegateTriggle triggle, object[] args);
public delegate void UserDelegateLinkerFun(UserDelegateTriggleLinker triggleLinker, object[] args);
public enum CarState
{
    /// <summary>
    /// Because Invalid is -1, Move takes 0 and the later states run from 1 to 5. A default CarState
    /// is therefore Move, not Invalid.
    /// </summary>
    Invalid = -1,
    Move,
    DriftLeft,
    DriftRight,
    Fly,
    Die,
    Finish
}


public enum PackageType
{
    评测包,
    正常包,
}

public enum ShopType
{
    Locked,
    Ownered,
    Selected
}


public enum PanelType
{
    MainPanel,
    GamePanel,
    SettingPanel,
    ShopPanel,
    FastSpeedPanel,
    TaskPanel,
    LuckPanel,
    TimePropPanel,
    CurrencyPanel,
    LevelUpPanel,
    NewCarPanel,
    UpSpeedPanel,
    ResultPanel,
    OfflineRewardPanel,
    LotteryPanel,
    AirBagPanel,
    UpgradeCarPanel,
    SelectCarPanel,
    ClgResultPanel,
    BuyClgTimesPanel,
    MultiResultPanel,
    TryCarPanel,
    CritPanel,
    SuperAirPanel,
}
public enum WeatherType// 天气类型
{ 
    normal,
    night,
    rain,
    snow,
    wind,
}

public enum GameModel
{
    normal,
    Infinite,
    Multiplayer
}

/// <summary>
/// Describes one road bend by an inner point, an outer point, a width and an integer corner-type
/// code.
/// </summary>
public struct RoadCorner
{
    public UnityEngine.Vector3 insidePoint;
    public UnityEngine.Vector3 outsidePoint;
    public float roadWidth;
    public int turnCornerType;
}

public interface BaseData
{
    int UID { get; }

    void PostLoad();
}

/*
 * Twelve event kinds, from Click (0) to Statistic (11).
 */
namespace VELMENEX
{
    public enum EventType
    {
        Click, Close, Expose, NoAds, Reward, NoReward, Success, Failure, Error, Cancel, Complete, Statistic

    }
}

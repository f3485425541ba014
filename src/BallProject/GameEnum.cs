/*
 * Holds shared constants, interfaces for one-time initialisation and for saving and restoring
 * state, and enums for scenes, progress-bar colours, info boxes and ad formats.
 */
using LitJson;
using UnityEngine;

//枚举
namespace BallProject
{
    public static class ApplicationConsts
    {
        public const string PROJECT_FOLDER = "/StackBall";
    }

    public interface IInitialized
    {
        void Init();
    }

    /// <summary>
    /// An implementer returns its state as a SavableObject and rebuilds it from one, so SaveObject
    /// and LoadObject must agree on the layout.
    /// </summary>
    public interface ISavable
    {
        SavableObject SaveObject();
        void LoadObject(SavableObject savableObject);
    }

    public enum Scenes
    {
        Init, Game, MainScene, Loading
    }

    public enum ProgressBarColor
    {
        Red, Pink, Orange, Yellow, Green, Blue, Indigo, Violet, White
    }
    public enum InfoBoxType
    {
        Normal, Warning, Error
    }

    public enum BannerType
    {
        Banner_ADMOB, Banner_UNITYADS, Banner_Random
    }


    public enum BannerPosition
    {
        Bottom, Top
    }

    public enum InterstitialType
    {
        Interstitial_ADMOB, Interstitial_UNITYADS, Interstitial_Random
    }

    public enum RewardedVideoType
    {
        RewardedVideo_ADMOB, RewardedVideo_UNITYADS, RewardedVideo_Random
    }    
}

/*
 * Holds shared constants: ad unit and app IDs for Android and iPhone, plus two integer reward
 * amounts.
 */
using UnityEngine;

namespace Beltenex.Constants
{
    /// <summary>
    /// This class will contains different constants that you can use along your game
    /// </summary>
    public class Values
    {
        // ADMOB
        public static string ANDROID_BANNER_ID = Debug.isDebugBuild == true ? "ca-app-pub-3940256099942544/6300978111" : "YOUR_ANDROID_BANNER_AD_UNIT_ID";
        /// <summary>
        /// Each ad unit field takes its first string in debug builds and its second otherwise.
        /// Because these are static fields rather than const, the choice is made at run time when
        /// the class is first used.
        /// </summary>
        public static string ANDROID_INTERSTATIAL_ID = Debug.isDebugBuild == true ? "ca-app-pub-3940256099942544/1033173712" : "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
        public static string ANDROID_REWARD_ID = Debug.isDebugBuild == true ? "ca-app-pub-3940256099942544/5224354917" : "YOUR_ANDROID_REWARD_AD_UNIT_ID";

        public static string IPHONE_BANNER_ID = Debug.isDebugBuild == true ? "ca-app-pub-3940256099942544/2934735716" : "YOUR_IPHONE_BANNER_AD_UNIT_ID";
        public static string IPHONE_INTERSTATIAL_ID = Debug.isDebugBuild == true ? "ca-app-pub-3940256099942544/4411468910" : "YOUR_IPHONE_INTERSTITIAL_AD_UNIT_ID";
        public static string IPHONE_REWARD_ID = Debug.isDebugBuild == true ? "ca-app-pub-3940256099942544/1712485313" : "YOUR_IPHONE_REWARD_AD_UNIT_ID";

        /// <summary>
        /// The app IDs are const, so they stay the same in debug and release builds.
        /// </summary>
        public const string ANDROID_ADMOB_APPID = "YOUR_ANDROID_ADMOB_APP_ID";
        public const string IPHONE_ADMOB_ID = "YOUR_IPHONE_ADMOB_APP_ID";

        /// <summary>
        /// Being const, these values are copied into any code that reads them when it is compiled.
        /// </summary>
        public const int KILL_REWARD = 20;
        public const int VIDEO_REWARD = 500;
    }
}

using System;
using LF.Unity;
using ZALRIZA;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ad entry point. Instance is set in Awake so other scripts can use it during their Start.
/// </summary>
public class AdsManager : MonoBehaviour
{
    #region 常量
    public const int LevelLimit = 0;
    private bool _isLoadRewardedComplete;
    private long _endTime;
    private const int _IntervalTimeShow = 0;
    private const int _IntervalTimeEnd = 0;
    #endregion
    private readonly string _interstitialId = "145";
    private readonly string _rewardId = "135";


    public bool IsLoadRewardedVideoComplete
    {
        get { return _isLoadRewardedComplete; }
    }
    public static AdsManager Instance { get; private set; }

    #region 生命周期
    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// The SDK is initialized here before the reward callback is registered, because RewardVideoAd
    /// is only assigned by LF.Init.
    /// </summary>
    private void Start()
    {
        LF.Unity.LF.Init();

        LF.Unity.LF.RewardVideoAd.registerDidReceive((string strategyIds) => 
        {
            Debug.Log("激励视频预加载成功回调，strategyIds = "+ strategyIds);
            _isLoadRewardedComplete = true;
        });
        // The flag is seeded from current availability in case the video was already preloaded
        // before the callback was registered.
        _isLoadRewardedComplete = LF.Unity.LF.RewardVideoAd.isAvailable(_rewardId);
        _endTime = DateTime.Now.Ticks;
    }
    #endregion
    


    #region 加载检测
    public void CheckInterstitialAdLoad()
    {
        LF.Unity.LF.InterstitialAd.CheckPreloadAd(_interstitialId);
    }

    #endregion

    #region 插屏
    public void ShowInterstitial()
    {
        // No interstitial is shown below LevelLimit, or after the gift or ad-removal purchase.
        if (DataManager.Instance.Level < LevelLimit||ShopDataManager.Instance.IsBuyGift || ShopDataManager.Instance.IsBuyAds)
        {
            return;
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("loadInside");
    }
    #endregion

    #region 激励视频

    /// <summary>
    /// The callback is invoked straight after the Java call, without waiting for the video to
    /// finish; it reports a reward only when a rewarded video was loaded.
    /// </summary>
    public void ShowRewardedInterstitial(Action<bool> callback)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("loadVideo");
        callback(_isLoadRewardedComplete);
    }
    #endregion

    private static void OnInterstitialAdShowFailed(String strategyId)
    {
        Debug.Log("插屏展示失败");
        Time.timeScale = 1f;
    }

    static void FailedShow(string strategyId)
    {
        Debug.Log("激励展示失败");
        Time.timeScale = 1f;
    }
}

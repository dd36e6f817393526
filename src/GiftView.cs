/*
 * Runs the gift tab, which grants 100 gold at most once per six-hour interval and another 100 gold
 * for each rewarded ad. The last claim time is stored in PlayerPrefs as DateTime ticks and read
 * back in Init. FrameUpdate, driven each frame by the equipment screen, enables the claim button
 * once the interval has passed and otherwise shows a countdown.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZALRIZA;

// 天赋页面
public class GiftView : MonoBehaviour
{
    public Button GiftBtn;
    public TextMeshProUGUI GiftBtnTxt;
    public GameObject WatchAdsCoverObj;
    
    public GameObject TipGiftObj;
    public GameObject TipWatchAdsObj;

    // 上次领取天赋的时间
    private long _lastGiftTime;
    // 领取间隔时间
    private const int _GiftIntervalTime = 3600 * 6;
    
    public void Init()
    {
        // With no saved value the stored time is 0, so the elapsed time is huge and the button
        // unlocks on the first FrameUpdate.
        _lastGiftTime = long.Parse(PlayerPrefs.GetString("GetGiftTime", "0"));
        // The button starts disabled so that the first FrameUpdate works out the real state.
        GiftBtn.enabled = false;
    }
    
    public void FrameUpdate()
    {
        RefreshTipObj();
        WatchAdsCoverObj.SetActive(!AdsManager.Instance.IsLoadRewardedVideoComplete);
        // Once enabled, the button stays enabled without re-checking the clock until OnClickGift
        // disables it again.
        if (GiftBtn.enabled) return;
        
        // Seconds since the last claim.
        long dirTime = (DateTime.Now.Ticks - _lastGiftTime) / TimeSpan.TicksPerSecond;
        // The interval is 21600 seconds; an elapsed time exactly equal to it still takes the
        // countdown branch and shows 00:00:00.
        if (dirTime > _GiftIntervalTime)
        {
            GiftBtn.enabled = true;
            GiftBtnTxt.text = "GET";
        }
        else
        {
            GiftBtn.enabled = false;
            // For example, 3725 seconds remaining gives 1 hour, 2 minutes and 5 seconds, shown as
            // "01:02:05".
            GiftBtnTxt.text = GetTimeString(_GiftIntervalTime - dirTime);
        }
    }

    // 刷新提示物体
    private void RefreshTipObj()
    {
        TipGiftObj.SetActive(GiftBtn.enabled);
        TipWatchAdsObj.SetActive(!GiftBtn.enabled && AdsManager.Instance.IsLoadRewardedVideoComplete);
    }

    // 点击领取天赋
    public void OnClickGift()
    {
        _lastGiftTime = DateTime.Now.Ticks;
        PlayerPrefs.SetString("GetGiftTime", _lastGiftTime.ToString());

        GiftBtn.enabled = false;
        GiftBtnTxt.text = GetTimeString(_GiftIntervalTime);
        
        RefreshTipObj();

        DataManager.Instance.ChangeGold(100);
    }

    // 点击看广告
    public void OnClickWatchAds()
    {
        AdsManager.Instance.ShowRewardedInterstitial(WatchAdseCallBack);
    }

    /// <summary>
    /// 看广告回调
    /// </summary>
    /// <param name="isAward"></param>
    private void WatchAdseCallBack(bool isAward)
    {
        // Gold is granted only when the callback reports a reward; otherwise nothing changes.
        if (isAward)
        {
            DataManager.Instance.ChangeGold(100);
            RefreshTipObj();
        }
    }

    // 获取时间
    private static string GetTimeString(long time)
    {
        string timeStr = string.Empty;
        // 时
        var t0 = time / 3600;
        timeStr += t0.ToString("00") + ":";
        // 分钟
        var t1 = (time % 3600);
        var t2 = t1 / 60;
        timeStr += t2.ToString("00") + ":";
        // 秒
        var t3 = t1 % 60;
        timeStr += t3.ToString("00");
        return timeStr;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

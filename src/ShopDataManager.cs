/*
 * Holds two purchase flags that Init restores from PlayerPrefs, where 1 means bought. Each Change
 * method sets its flag, saves it and hides the start view ads; buying the gift also refreshes the
 * shop's gift tag.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 商店数据管理器
/// </summary>
public class ShopDataManager : Singleton<ShopDataManager>
{
    public bool IsBuyGift { get; private set; }

    public bool IsBuyAds { get; private set; }

    public void Init()
    {
        IsBuyGift = PlayerPrefs.GetInt("IsBuyGift", 0) == 1;
        IsBuyAds = PlayerPrefs.GetInt("IsBuyAds", 0) == 1;
    }


    public void ChangeBuyGift()
    {
        IsBuyGift = true;
        PlayerPrefs.SetInt("IsBuyGift", 1);
        ShopView.Instance.RefreshGiftTagObj();
        StartView.Instance.HideAds();
    }

    public void ChangeBuyAds()
    {
        IsBuyAds = true;
        PlayerPrefs.SetInt("IsBuyAds", 1);
        StartView.Instance.HideAds();
    }
}

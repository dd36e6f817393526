using System;
using UnityEngine;
using DG.Tweening;
using TMPro;

public class ShopView : MonoBehaviour
{
    public GameObject ContentObj;
    public GameObject PurchasedGiftTagObj;
    public GameObject GiftStarEffectObj;
    public GameObject AdsGoldCoverObj;
    public GameObject BuyBoxCoverObj;
    public TextMeshProUGUI GoldTxt;
    public GameObject AllCoverObj;
    public CanvasGroup ContentCG;
    public Transform CloseBtnTrans;
    
    private const int _AdsGold = 50;
    private const int _BuyBoxGold = 800;
    public static ShopView Instance { get; private set; }
    private bool _isShow;
    private bool _isFirstBuyBox;
    
    private void Awake()
    {
        Instance = this;
        _isFirstBuyBox = PlayerPrefs.GetInt("BuyBoxCount", 0) == 0;
        Hide();
    }

    /// 礼包
    public void OnClickGift()   
    {
        IOSPurchaseManager.Instance.PurchaseShop("com.galrivio.thewarrior.gift");
    }

    /// 900钻石
    public void OnClick900() 
    {
        IOSPurchaseManager.Instance.PurchaseShop("com.galrivio.thewarrior.900");
    }

    public void OnClick5000()   
    {
        IOSPurchaseManager.Instance.PurchaseShop("com.galrivio.thewarrior.5000");
    }

    public void OnClick11000()   
    {
        IOSPurchaseManager.Instance.PurchaseShop("com.galrivio.thewarrior.11000");
    }

    /// 24000钻石
    public void OnClick24000() 
    {
        IOSPurchaseManager.Instance.PurchaseShop("com.galrivio.thewarrior.24000");
    }

    public void OnClickBuyBox()
    {
        if (DataManager.Instance.Gold < _BuyBoxGold)
        {
            RefreshGoldTxt();
            return;
        }
        
        DataManager.Instance.ChangeGold(-_BuyBoxGold);
        RefreshGoldTxt();
        var count = _isFirstBuyBox  ? 3 : UnityEngine.Random.Range(1, 4);
        if (_isFirstBuyBox)
        {
            _isFirstBuyBox = false;
            PlayerPrefs.SetInt("BuyBoxCount", 1);
        }

        var idList = EquipmentDataManager.Instance.GetWeaponOpenBox(count);
        
        BoxRewardControl.Instance.Show(idList, false);
        StatsManager.Instance.LogEvent("BuyBoxReward");
        StatsManager.Instance.LogEvent2("game_purchase");
    }

    /// 去广告
    public void OnClickAdsGold()   
    {
        ShowOrHideAllCover(true);
        AdsManager.Instance.ShowRewardedInterstitial(ClickAdsGoldCallBack);
        AdsGoldCoverObj.SetActive(true);
    }

    private void ClickAdsGoldCallBack(bool isAward)
    {
        ShowOrHideAllCover(false);
        if (isAward)
        {
            DataManager.Instance.ChangeGold(_AdsGold);
            RefreshGoldTxt();
            StatsManager.Instance.LogEvent("AdsShowRewardedGetGold");
        }
    }
    
    private void Update()
    {
        if (_isShow)
        {
            AdsGoldCoverObj.SetActive(!AdsManager.Instance.IsLoadRewardedVideoComplete);
        }
    }

    public void RefreshGoldTxt()
    {
        var gold = DataManager.Instance.Gold;
        GoldTxt.text = gold.ToString();
        BuyBoxCoverObj.SetActive(gold<_BuyBoxGold);
    }

    private void ShowOrHideAllCover(bool isVisible)
    {
        AllCoverObj.SetActive(isVisible);
    }

    public void Show()   
    {
        RefreshGiftTagObj();
        RefreshGoldTxt();
        ContentObj.SetActive(true);
        ShowOrHideAllCover(false);
        _isShow = true;
        CloseBtnTrans.localScale=Vector3.zero;
        ContentCG.alpha = 0;
        ContentCG.DOFade(1, .3f).onComplete = delegate
        {
            CloseBtnTrans.DOScale(1.2f, .1f).onComplete = delegate
            {
                CloseBtnTrans.DOScale(1f, .1f);
            };
        };
    }

    public void RefreshGiftTagObj()
    {
        PurchasedGiftTagObj.SetActive(ShopDataManager.Instance.IsBuyGift);
        GiftStarEffectObj.SetActive(!PurchasedGiftTagObj.activeSelf);
    }
    
    public void Hide()   
    {
        ContentObj.SetActive(false);
        _isShow = false;

        #if UNITY_ANDROID
        AndroidJavaObject obj = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        obj.Call("showBanner");
        #endif
    }
}

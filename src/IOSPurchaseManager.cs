/*
 * Buys and restores in-app products through the LF SDK, which is set up lazily on the first buy or
 * restore call. The SDK answers through DidBuy, DidRestorePurchased or DidError. Only the first
 * two reach Grant, which picks the reward from the part of the product id after its last dot.
 */
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 内购：通过 SDK 购买和恢复购买，商店确认后才发放
/// </summary>
public class IOSPurchaseManager : Singleton<IOSPurchaseManager>
{
    /// <summary>
    /// Makes Init set up the SDK only once per manager instance.
    /// </summary>
    private bool _isInit;

    private void Init()
    {
        if (_isInit)
        {
            return;
        }

        LF.Unity.LF.Init();
        LF.Unity.LF.InAppPurchase.Init();
        _isInit = true;
    }

    public void PurchaseShop(string productId)
    {
        Init();
        LF.Unity.LF.InAppPurchase.Buy(productId, "inapp", DidBuy, DidError);
    }

    public void RestorePurchases()
    {
        Init();
        LF.Unity.LF.InAppPurchase.RestorePruchased(DidRestorePurchased, DidError);
    }

    private void DidBuy(string productId)
    {
        Debug.Log("购买成功：" + productId);
        Grant(productId);
    }

    private void DidRestorePurchased(List<string> productIds)
    {
        for (int i = 0; i < productIds.Count; i++)
        {
            Debug.Log("恢复购买：" + productIds[i]);
            // Only gift and ads items are granted again on restore; gold packs are not.
            if (productIds[i].EndsWith(".gift") || productIds[i].EndsWith(".ads"))
            {
                Grant(productIds[i]);
            }
        }
    }

    private void DidError(string productId, string error)
    {
        Debug.Log("购买失败：" + productId + " " + error);
    }

    /// <summary>
    /// Grants by the id's last part, e.g. "com.x.y.5000" gives 5000 gold.
    /// </summary>
    private void Grant(string productId)
    {
        // An id with no dot gives LastIndexOf -1, so the whole id is used. A suffix that matches
        // no case grants nothing.
        var product = productId.Substring(productId.LastIndexOf('.') + 1);
        switch (product)
        {
            case "gift":
                ShopDataManager.Instance.ChangeBuyGift();
                // 礼包送头盔4
                if (EquipmentDataManager.Instance.HelmetSaveData.DataList[4 - 1].Count < 0)
                {
                    EquipmentDataManager.Instance.HelmetAddCount(4, 1);
                }
                break;
            case "ads":
                ShopDataManager.Instance.ChangeBuyAds();
                break;
            case "900":
            case "5000":
            case "11000":
            case "24000":
                // The matched suffix doubles as the gold amount, so it is parsed only after it is
                // known to be one of these numbers.
                DataManager.Instance.ChangeGold(int.Parse(product));
                ShopView.Instance.RefreshGoldTxt();
                break;
        }
    }
}

/*
 * Defines the purchase data classes and InAppPurchase, which sends purchase requests to native
 * code. On iOS the calls go to extern functions bound to "__Internal"; on Android they are static
 * calls on NativeController's AndroidPurchaseUtils class. Each request first stores its callbacks
 * on NativeController.Instance. This overwrites the callbacks of any earlier request of that kind,
 * and all requests share one error slot. Nothing is returned, so results can only come back
 * through those stored delegates. On other platforms the methods just store the callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Runtime.InteropServices;
using LF.Native;

namespace LF.Unity
{
    public class LFProduct
    {
        /// <summary>
        /// 商品推广标识
        /// </summary>
        public string identifier { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        /// <summary>
        /// 商品价格，以美元为单位计
        /// </summary>
        public float price { get; set; }
        /// <summary>
        /// 以本地货币格式化的商品价格
        /// </summary>
        public string priceLocal { get; set; }
        //以月为单位，非订阅型产品该值为0
        public int subscriptionPeriod { get; set; }
        public LFIntroductoryPrice introductoryPrice { get; set; }
        public String type { get; set; }

    }
    /// <summary>
    /// 该类暂时为预留，暂未使用
    /// 苹果应用内购买，当商品是订阅型时，它的introductoryPrice属性是导入特价信息。如果没有定义，该属性为null,
    /// 只包含一个订阅周期，如果想要限制为非续订用户，可以使用requirements.subscriptionStatus来限制用户订阅状态
    /// </summary>
    public class LFIntroductoryPrice
    {
        ///paymentMode = FreeTrial - 免费试用期
        ///paymentMode = PayAsYouGo - 阶段优惠价
        ///paymentMode = PayUpFront - 提前预付优惠
        public int paymentMode { get; set; }
        /// <summary>
        /// 以月为单位，指定了这个导入周期持续时间
        /// </summary>
        /// <value>The period of the subscription.</value>
        public int subscriptionPeriod { get; set; }
    }
    /// <summary>
    /// 该类暂时为预留，暂未使用
    /// </summary>
    public class LFRenewInfo
    {
        public String identifier { get; set; }
        public bool expired { get; set; }
        public int expirationIntent { get; set; }
        /// <summary>
        /// 自动续费状态
        /// 0 - 用户主动取消
        /// 1 - 自动续费尝试失败
        /// 2 - 商品不存在
        /// 3 - 入座状态已更改
        /// 4 - 未知原因
        /// </summary>
        public int autoRenewStatus { get; set; }
        public bool isInIntroPeriod { get; set; }
    }
    public class InAppPurchase : MonoBehaviour
	{
        /// <summary>
        /// iOS does nothing here. On Android the call is skipped silently when the Java helper is
        /// null.
        /// </summary>
        public void Init()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (NativeController.Instance.AndroidPurchaseUtils != null)
                {
                    NativeController.Instance.AndroidPurchaseUtils.CallStatic("Init");
                }
            }
        }

        public void FetchProducts(string strategyId, IAPDelegate.DidFetchProducts didFetchPruducts = null, IAPDelegate.DidError didError = null)
        {
            // Callbacks are stored before the native call so they are in place before any result
            // can come back; passing null clears the previous ones.
            NativeController.Instance.didFetchProductsDelegate = didFetchPruducts;
            NativeController.Instance.didErrorDelegate = didError;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _fetchProducts(strategyId);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (NativeController.Instance.AndroidPurchaseUtils != null)
                {
                    NativeController.Instance.AndroidPurchaseUtils.CallStatic("fetchProducts", strategyId);
                }
            }
        }

        /// <summary>
        /// productType only reaches the Android side; the iOS call receives just the product id.
        /// </summary>
        public void Buy(string productId,string productType, IAPDelegate.DidBuy didBuy = null, IAPDelegate.DidError didError = null)
        {
            NativeController.Instance.didBuyDelegate = didBuy;
            NativeController.Instance.didErrorDelegate = didError;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _buy(productId);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (NativeController.Instance.AndroidPurchaseUtils != null)
                {
                    NativeController.Instance.AndroidPurchaseUtils.CallStatic("buy", productId,productType);
                }
            }
        }

        public void RestorePruchased(IAPDelegate.DidRestorePurchased didRestorePurchased = null, IAPDelegate.DidError didError = null)
        {
            // Same pattern as Buy: the restore callback and the shared error callback replace
            // whatever an earlier request stored.
            NativeController.Instance.didRestorePurchasedDelegate = didRestorePurchased;
            NativeController.Instance.didErrorDelegate = didError;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _restorePruchased();
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (NativeController.Instance.AndroidPurchaseUtils != null)
                {
                    NativeController.Instance.AndroidPurchaseUtils.CallStatic("restorePurchased");
                }
            }
         
        }

        public void GetRenewInfos(List<String> strategyIds,IAPDelegate.DidGetRenewInfos didGetRenewInfos=null, IAPDelegate.DidError didError = null)
        {
            NativeController.Instance.didGetRenewInfosDelegate = didGetRenewInfos;
            NativeController.Instance.didErrorDelegate = didError;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Json.NET turns the id list into a JSON array string; a null list becomes the
                // text "null".
                _getRenewInfos(JsonConvert.SerializeObject(strategyIds));
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (NativeController.Instance.AndroidPurchaseUtils != null)
                {
                    NativeController.Instance.AndroidPurchaseUtils.CallStatic("getRenewInfos", JsonConvert.SerializeObject(strategyIds));
                }
            }
        }

        /// <summary>
        /// "__Internal" binds to symbols linked statically into the iOS build, so these externs are
        /// called only on the iPhone branch.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void _fetchProducts(string strategyId);

        [DllImport("__Internal")]
        private static extern void _buy(string pruductId);

        [DllImport("__Internal")]
        private static extern void _restorePruchased();

        [DllImport("__Internal")]
        private static extern void _getRenewInfos(string strategyIdsJson);
    }
}

// Plain stand-in for the rest of the ad, billing and analytics SDK whose scripted part lives in
// src/LF/Unity: ads show nothing, analytics events are logged and kept, billing answers at once.
using System;
using System.Collections.Generic;
using UnityEngine;
using LF.Native;

namespace LF.Unity
{
    public class InterstitialAd : MonoBehaviour
    {
        public void CheckPreloadAd(string strategyId) { Debug.Log("[Ads] CheckPreloadAd " + strategyId); }
    }

    // Rewarded video is always loaded: the callback is answered at once and every id is available.
    public class RewardVideoAd : MonoBehaviour
    {
        public void registerDidReceive(Action<string> callback) { callback?.Invoke(""); }
        public bool isAvailable(string strategyId) => true;
    }

    public class ExitAd : MonoBehaviour { }
    public class Banner : MonoBehaviour { }
    public class NativeAd : MonoBehaviour { }
    public class AppGuide : MonoBehaviour { }

    public class Feedback : MonoBehaviour
    {
        public void Show() { Debug.Log("[Feedback] Show"); }
    }

    // Every tracked event is logged and kept in Tracked (Values is a copy, empty when none given).
    public class EventTracker : MonoBehaviour
    {
        public static readonly List<(string Name, Dictionary<string, string> Values)> Tracked =
            new List<(string Name, Dictionary<string, string> Values)>();

        public static void Track(string eventName) { Track(eventName, null); }

        public static void Track(string eventName, Dictionary<string, string> values)
        {
            var copy = values != null ? new Dictionary<string, string>(values) : new Dictionary<string, string>();
            Tracked.Add((eventName, copy));
            var parts = new List<string>();
            foreach (var kv in copy) parts.Add(kv.Key + "=" + kv.Value);
            Debug.Log("[Track] " + eventName + (parts.Count > 0 ? " {" + string.Join(", ", parts) + "}" : ""));
        }
    }
}

namespace LF.Native
{
    public static class IAPDelegate
    {
        public delegate void DidFetchProducts(string productsJson);
        public delegate void DidBuy(string productId);
        public delegate void DidError(string productId, string error);
        public delegate void DidRestorePurchased(List<string> productIds);
        public delegate void DidGetRenewInfos(string renewInfosJson);
    }

    public static class CommonDelegate
    {
        public delegate void DidTimingReward(string strategyId);
    }

    // Holds the callbacks of the pending native requests. Not a component: it only keeps state.
    public class NativeController
    {
        public static NativeController Instance { get; private set; }

        public Transform Root;
        public AndroidJavaClass AndroidPurchaseUtils;
        public IAPDelegate.DidFetchProducts didFetchProductsDelegate;
        public IAPDelegate.DidError didErrorDelegate;
        public IAPDelegate.DidBuy didBuyDelegate;
        public IAPDelegate.DidRestorePurchased didRestorePurchasedDelegate;
        public IAPDelegate.DidGetRenewInfos didGetRenewInfosDelegate;
        public CommonDelegate.DidTimingReward didTimingReward;

        public static void Start(Transform root)
        {
            if (Instance == null) Instance = new NativeController();
            Instance.Root = root;
            BillingStandIn.Register();
            Instance.AndroidPurchaseUtils = new AndroidJavaClass(BillingStandIn.ClassName);
        }
    }

    // The billing class behind NativeController.AndroidPurchaseUtils. It answers synchronously through
    // NativeController's delegates. A buy is unpaid unless a test itself has set Pays.
    public static class BillingStandIn
    {
        public const string ClassName = "com.standin.billing.PurchaseUtils";
        public const string Unpaid = "UNPAID";
        public static bool Pays;

        public static void Register() { AndroidJavaClass.RegisterHandler(ClassName, Handle); }

        static object Handle(string method, object[] args)
        {
            var nc = NativeController.Instance;
            if (nc == null) return null;
            string arg0 = args != null && args.Length > 0 ? args[0] as string : null;
            switch (method)
            {
                case "buy":
                    if (Pays) nc.didBuyDelegate?.Invoke(arg0);
                    else nc.didErrorDelegate?.Invoke(arg0, Unpaid);
                    break;
                case "restorePurchased": nc.didRestorePurchasedDelegate?.Invoke(new List<string>()); break;
                case "fetchProducts": nc.didFetchProductsDelegate?.Invoke("[]"); break;
                case "getRenewInfos": nc.didGetRenewInfosDelegate?.Invoke("[]"); break;
            }
            return null;
        }
    }
}

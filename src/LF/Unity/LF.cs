/*
 * Starts the LF SDK. Init creates one persistent GameObject named after the LF class and adds LF
 * plus one component per SDK feature. It keeps each feature component in a static field and starts
 * NativeController on the object's transform. These fields stay null until Init runs, which is why
 * AdsManager calls Init before registering its reward callback. Later calls return at once because
 * of _isInitialized.
 */
using UnityEngine;
using System.Runtime.InteropServices;

using LF.Native;
using LF.Unity;

namespace LF.Unity
{
    public class LF : MonoBehaviour {
        public static InterstitialAd InterstitialAd;
        public static RewardVideoAd RewardVideoAd;
        public static ExitAd ExitAd;
        public static EventTracker EventTracker;
        public static InAppPurchase InAppPurchase;
        public static Banner Banner;
        public static NativeAd NativeAd;
        public static TimingReward TimingReward;
        public static AppGuide AppGuide;
        public static Feedback Feedback;
        private static bool _isInitialized = false;
        public static bool isInitialized
        {
            get
            {
                return _isInitialized;
            }

        }
        private const string version = "2.1.5";
        public static string Version
        {
            get
            {
                return version;
            }
        }

        public static void Init()
        {
            if(_isInitialized)
            {
                return;
            }

            string managerName = (typeof(LF)).Name;
            // If an object with this name already exists, no components are added and the static
            // fields stay unassigned, but the initialised flag is still set.
            var go = GameObject.Find(managerName);
            if (!go)
            {
                go = new GameObject(managerName);
                go.AddComponent<LF>();
                InterstitialAd = go.AddComponent<InterstitialAd>();
                RewardVideoAd = go.AddComponent<RewardVideoAd>();
                ExitAd = go.AddComponent<ExitAd>();
                EventTracker = go.AddComponent<EventTracker>();
                InAppPurchase = go.AddComponent<InAppPurchase>();
                Banner = go.AddComponent<Banner>();
                NativeAd = go.AddComponent<NativeAd>();
                TimingReward = go.AddComponent<TimingReward>();
                AppGuide = go.AddComponent<AppGuide>();
                Feedback = go.AddComponent<Feedback>();
                NativeController.Start(go.transform);
                // Keeps the SDK object and its components alive across scene loads.
                DontDestroyOnLoad(go);
            }
            _isInitialized = true;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                
            }

        }



        void Start() {
            Debug.Log("LF SDK begin init");

        }

        void Update() {

        }

        #region iOS native function
        [DllImport("__Internal")]
        private static extern void _init(string settingStr);
        #endregion
    }
}

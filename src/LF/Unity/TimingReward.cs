/*
 * Stores the timed-reward callback on NativeController and, on iOS, sends the strategy ids to
 * native code as a JSON array. On Android it only stores the callback.
 */
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using LF.Native;

using UnityEngine;

namespace LF.Unity
{
    public class TimingReward : MonoBehaviour
    {

        public void Register(string[] strategyIds, CommonDelegate.DidTimingReward didTimingReward)
        {
            // The callback replaces any one stored by an earlier Register call.
            NativeController.Instance.didTimingReward = didTimingReward;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _registerTimingReward(JsonConvert.SerializeObject(strategyIds));
            }
            else if (Application.platform == RuntimePlatform.Android)
            {

            }
        }

        #region iOS native function

        [DllImport("__Internal")]
        private static extern void _registerTimingReward(string strategyIds);

        #endregion
    }
}

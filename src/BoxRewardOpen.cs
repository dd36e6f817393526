/*
 * Relays the chest-open finish callback to BoxRewardControl, which then shows the first reward.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宝箱打开
/// </summary>
public class BoxRewardOpen : MonoBehaviour
{
    public BoxRewardControl BoxRewardContrl;

    public void OpenAnimEnd()
    {
        BoxRewardContrl.OpenAnimEnd();
    }
}

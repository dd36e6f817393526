/*
 * Relays a reward cell's middle and end callbacks to the linked BoxRewardControl, which places the
 * item and advances the sequence.
 */
using DG.Tweening;
using ZALRIZA;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宝箱物品
/// </summary>
public class BoxRewardCell : MonoBehaviour
{
    public BoxRewardControl BoxRewardContrl;

    public void PlayAnimEnd()
    {
        BoxRewardContrl.CellPlayAnimEnd();
    }

    public void PlayAnimMiddle()
    {
        BoxRewardContrl.CellPlayAnimMiddle();
    }
}

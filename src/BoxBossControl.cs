/*
 * Handles the boss treasure chest. When shown, it drops into place with a tween. On a click that
 * didn't hit UI, it rolls weapon rewards for a tier derived from the level, hands them to the
 * reward display and hides itself.
 */
using DG.Tweening;
using ZALRIZA;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// BOSS宝箱控制
/// </summary>
public class BoxBossControl : MonoBehaviour
{
    private void OnMouseUpAsButton()
    {
        if (Singleton<JudgeClickUI>.Instance.IsClickUI()) { return; }

        // The tier is 1 below level 50, 2 from level 50 and 3 from level 150 upward. For example,
        // level 120 gives (int)2.7 = 2.
        int level = (int)(1.5f + Singleton<DataManager>.Instance.Level * 0.01f);
        level = level <= 3 ? level : 3;
        var idList = Singleton<EquipmentDataManager>.Instance.GetWeaponOpenBox(level);
        BoxRewardControl.Instance.Show(idList, true);
        Hide();
    }

    public void Show(Vector3 pos)
    {
        gameObject.SetActive(true);
        pos.y += 100;
        transform.position = pos;
        // Starts 100 units above the target and falls to it over 0.4 s while scaling up from zero.
        transform.DOMoveY(pos.y - 100, 0.4f);
        transform.localScale = Vector3.zero;
        transform.DOScale(1, 0.4f);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

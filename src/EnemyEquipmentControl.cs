/*
 * Gives an enemy a random helmet or shield. It picks an id from 1 to the configured total and
 * instantiates that prefab under the matching mount. It then sets the piece to break after one
 * hit.
 */
using UnityEngine;

/// <summary>
/// 敌人装备控制
/// </summary>
public class EnemyEquipmentControl : MonoBehaviour
{
    public Transform HelmetTrans;
    public Transform ShieldTrans;

    public void AddHelmet()
    {
        // Integer Random.Range excludes its upper bound, so ids run 1..TotalHelmetCount, matching
        // GetHelmet's id - 1 indexing.
        int id = Random.Range(0, ZALRIZA.Singleton<EquipmentDataManager>.Instance.TotalHelmetCount) + 1;
        var prefab = ZALRIZA.Singleton<EquipmentResManager>.Instance.GetHelmet(id);
        var go = GameObject.Instantiate(prefab, HelmetTrans);
        var helmet = go.GetComponent<Helmet>();
        // Set before the helmet's Start runs, so its default of one hit is not applied over this
        // value.
        helmet.SetHitCount(1);
    }

    public void AddShield()
    {
        int id = Random.Range(0, ZALRIZA.Singleton<EquipmentDataManager>.Instance.TotalShieldCount) + 1;
        var prefab = ZALRIZA.Singleton<EquipmentResManager>.Instance.GetShield(id);
        var go = GameObject.Instantiate(prefab, ShieldTrans);
        var shield = go.GetComponent<Shield>();
        shield.SetHitCount(1);
    }
}

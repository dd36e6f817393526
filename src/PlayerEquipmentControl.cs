using UnityEngine;
using ZALRIZA;

/// <summary>
/// 主角装备：武器、头盔和盾牌的显示与耐久
/// </summary>
public class PlayerEquipmentControl : MonoBehaviour
{
    public Transform WeaponTrans;
    public Transform HelmetTrans;
    public Transform ShieldTrans;

    private GameObject _weaponObj;
    private Helmet _helmet;
    private Shield _shield;

    public bool IsHasShield
    {
        get { return _shield && !_shield.IsDestroy; }
    }

    public void ChangeWeapon(int id)
    {
        if (_weaponObj)
        {
            Destroy(_weaponObj);
        }

        _weaponObj = Instantiate(Singleton<EquipmentResManager>.Instance.GetWeaponShow(id), WeaponTrans);
    }

    /// <summary>
    /// Id 0 takes the helmet off. A helmet guards the head for its ProtectCount hits.
    /// </summary>
    public void ChangeHelmet(int id)
    {
        if (_helmet)
        {
            // Gives the head its collider back before the helmet goes.
            if (!_helmet.IsDestroy)
            {
                _helmet.SetHitCount(0, true);
            }
            Destroy(_helmet.gameObject);
            _helmet = null;
        }

        if (id <= 0)
        {
            return;
        }

        var go = Instantiate(Singleton<EquipmentResManager>.Instance.GetHelmet(id), HelmetTrans);
        _helmet = go.GetComponent<Helmet>();
        _helmet.SetHitCount(Singleton<EquipmentDataManager>.Instance.GetHelmetConfigData(id).ProtectCount, true);
    }

    /// <summary>
    /// Id 0 takes the shield off. A shield lasts its BraveHits hits.
    /// </summary>
    public void ChangeShield(int id)
    {
        if (_shield)
        {
            Destroy(_shield.gameObject);
            _shield = null;
        }

        if (id <= 0)
        {
            return;
        }

        var go = Instantiate(Singleton<EquipmentResManager>.Instance.GetShield(id), ShieldTrans);
        _shield = go.GetComponent<Shield>();
        _shield.SetHitCount(Singleton<EquipmentDataManager>.Instance.GetShieldConfigData(id).BraveHits, true);
    }

    public void HitShield()
    {
        if (IsHasShield)
        {
            _shield.HitFly(Vector2.zero);
        }
    }
}

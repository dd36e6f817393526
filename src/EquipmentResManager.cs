/*
 * Loads weapon, helmet and shield prefabs and weapon icons from Resources in Init and returns them
 * by id. Ids start at 1: 1..12 for weapons and helmets, 1..8 for shields. List position i holds id
 * i+1.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备资源管理
/// </summary>
public class EquipmentResManager : ZALRIZA.Singleton<EquipmentResManager>
{
    List<GameObject> _weaponShowList = new List<GameObject>();
    List<GameObject> _weaponList = new List<GameObject>();
    List<GameObject> _helmetList = new List<GameObject>();
    List<GameObject> _shieldList = new List<GameObject>();
    List<Sprite> _weaponIconList = new List<Sprite>();

    public void Init()
    {
        // Each weapon id loads three assets in step, keeping the three weapon lists aligned by
        // index.
        for (int i = 1; i <= 12; i++)
        {
            _weaponShowList.Add(Resources.Load<GameObject>("Weapon/PlayerShow/" + i));
            _weaponList.Add(Resources.Load<GameObject>("Weapon/Player/" + i));
            _weaponIconList.Add(Resources.Load<Sprite>("EquipmentIcon/Weapon/" + i + "_1"));
        }

        for (int i = 1; i <= 12; i++)
        {
            _helmetList.Add(Resources.Load<GameObject>("Helmet/" + i));
        }

        for (int i = 1; i <= 8; i++)
        {
            _shieldList.Add(Resources.Load<GameObject>("Shield/" + i));
        }
    }

    public GameObject GetWeapon(int id)
    {
        // Converts the 1-based id to a list index. Id 0, or any id above the loaded count, is
        // outside the list.
        return _weaponList[id - 1];
    }

    public GameObject GetWeaponShow(int id)
    {
        return _weaponShowList[id - 1];
    }

    public GameObject GetHelmet(int id)
    {
        // EnemyEquipmentControl draws ids up to TotalHelmetCount, which must stay within the 12
        // helmets loaded here.
        return _helmetList[id - 1];
    }

    public GameObject GetShield(int id)
    {
        return _shieldList[id - 1];
    }

    public Sprite GetWeaponIcon(int id)
    {
        return _weaponIconList[id - 1];
    }
}

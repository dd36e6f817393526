/*
 * Creates and tracks projectiles and their hit effects. Init must run first, because it loads
 * every prefab from Resources and reads the gravity scales. The Create methods spawn each weapon
 * under the stored parent at a template's position and rotation, call the weapon's Init and add it
 * to a list that Reset later destroys. Blood and explosion effects are destroyed on a timer, and a
 * separate list limits how many weapons stay stuck in a boss.
 */
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;


public class WeaponManager : Singleton<WeaponManager>
{
    private GameObject _prefabBloodSpear;
    private GameObject _prefabBloodHead;
    private GameObject _prefabSpearObj;
    private GameObject _prefabSpearEnemyObj;
    private GameObject _prefabArrowObj;
    private GameObject _prefabFireballMissileObj;
    private GameObject _prefabFireballExplosionObj;

    private Transform _parentTrans;

    private List<WeaponBase> _weaponList = new List<WeaponBase>();

    private List<GameObject> _hitBossWeaponList = new List<GameObject>();

    public float SpearGravityScale { get; private set; }

    public float ArrowGravityScale { get; private set; }

    public float FireballGravityScale { get; private set; }

    public void Init(Transform parentTrans)
    {
        _parentTrans = parentTrans;
        _prefabSpearObj = Resources.Load<GameObject>("Weapon/Spear");
        _prefabSpearEnemyObj = Resources.Load<GameObject>("Weapon/SpearEnemy");
        // Spear gravity is read from the enemy spear prefab; player spear prefabs come from a
        // separate source for each weapon id.
        SpearGravityScale = _prefabSpearEnemyObj.GetComponent<Rigidbody2D>().gravityScale;
        _prefabArrowObj = Resources.Load<GameObject>("Weapon/Arrow");
        ArrowGravityScale = _prefabArrowObj.GetComponent<Rigidbody2D>().gravityScale;
        _prefabFireballMissileObj = Resources.Load<GameObject>("Weapon/FireballMissile");
        _prefabFireballExplosionObj = Resources.Load<GameObject>("Weapon/FireballExplosion");
        FireballGravityScale = _prefabFireballMissileObj.GetComponent<Rigidbody2D>().gravityScale;

        _prefabBloodSpear = Resources.Load<GameObject>("Particle/BloodSpear");
        _prefabBloodHead = Resources.Load<GameObject>("Particle/BloodHead");
    }

    public GameObject CreateSpear(Transform templateTrans, float force, bool isPlayer, RoleBase role, int weaponId = -1)
    {
        // A player spear uses the prefab and damage for weaponId, while an enemy spear uses the
        // shared prefab and the spear's default damage.
        var obj = isPlayer ? Singleton<EquipmentResManager>.Instance.GetWeapon(weaponId) : _prefabSpearEnemyObj;
        var spearObj = Object.Instantiate(obj, templateTrans.position,
            templateTrans.rotation, _parentTrans);

        // Copies the template's world scale into the new local scale.
        spearObj.transform.localScale = templateTrans.lossyScale;

        spearObj.name = "spear";
        var spear = spearObj.GetComponent<WeaponSpear>();

        if (isPlayer)
            spear.Init(force, isPlayer, role,
                Singleton<EquipmentDataManager>.Instance.GetOneWeaponDamage(weaponId));
        else
            spear.Init(force, isPlayer, role);

        // Listed so that Reset can destroy the spear.
        _weaponList.Add(spear);

        AudioManager.Instance.PlayAudio(AudioPlayType.WeaponCreateSpear);

        return spearObj;
    }

    public void CreateArrow(Transform templateTrans, float force, bool isPlayer, RoleBase role)
    {
        var missileObj = Object.Instantiate(_prefabArrowObj, templateTrans.position,
            templateTrans.rotation, _parentTrans);

        missileObj.transform.localScale = templateTrans.lossyScale;

        missileObj.name = "arrow";
        var arrow = missileObj.GetComponent<WeaponArrow>();
        arrow.Init(force, isPlayer, role);
        _weaponList.Add(arrow);
        AudioManager.Instance.PlayAudio(AudioPlayType.WeaponCreateArrow);
    }

    public void CreateFireball(Transform templateTrans, float force, bool isPlayer, RoleBase role)
    {
        GameObject missileObj = Object.Instantiate(_prefabFireballMissileObj, templateTrans.position,
            templateTrans.rotation, _parentTrans);
        // Fireballs keep the prefab's scale, unlike spears and arrows.
        missileObj.name = "fireball";
        WeaponFireBall fireball = missileObj.GetComponent<WeaponFireBall>();
        fireball.Init(force, isPlayer, role);
        _weaponList.Add(fireball);
        AudioManager.Instance.PlayAudio(AudioPlayType.WeaponCreateFireball);
    }

    public void CreateFireballExplosion(Vector3 pos)
    {
        GameObject exp = Object.Instantiate(_prefabFireballExplosionObj);
        exp.transform.position = pos;
        Object.Destroy(exp, 1.5f);
        AudioManager.Instance.PlayAudio(AudioPlayType.FireballHit);
    }

    /// <summary>
    /// Entries already destroyed, such as fireballs that exploded, test false and are skipped; the
    /// list is emptied either way.
    /// </summary>
    public void Reset()
    {
        var count = _weaponList.Count;
        for (int i = 0; i < count; i++)
        {
            if (_weaponList[i] && _weaponList[i].gameObject)
            {
                Object.Destroy(_weaponList[i].gameObject);
            }
        }

        _weaponList.Clear();
    }

    public void CreateBlood(Vector3 pos)
    {
        var obj = Object.Instantiate(_prefabBloodSpear);
        obj.transform.position = pos;
        Object.Destroy(obj, 1.2f);
    }

    /// <summary>
    /// The blood stays parented to the hit transform and has no timed destroy; a rotate of 30 gives
    /// Euler(150, 90, -90).
    /// </summary>
    public void CreateBloodHead(Transform parentTrans, Vector3 pos, float rotate)
    {
        Object.Instantiate(_prefabBloodHead, pos, Quaternion.Euler(-rotate + 180, 90, -90), parentTrans);
    }

    /// <summary>
    /// Keeps at most three boss-stuck weapons: with [a, b, c] stored, adding d destroys a if it
    /// still exists and leaves [b, c, d].
    /// </summary>
    public void AddBossHitWeapon(GameObject obj)
    {
        if (_hitBossWeaponList.Count >= 3)
        {
            if (_hitBossWeaponList[0])
            {
                Object.Destroy(_hitBossWeaponList[0]);
            }

            _hitBossWeaponList.RemoveAt(0);
        }

        _hitBossWeaponList.Add(obj);
    }

    /// <summary>
    /// Only forgets the entries; it does not destroy the objects.
    /// </summary>
    public void ClearHitBossWeaponList()
    {
        _hitBossWeaponList.Clear();
    }
}

/*
 * On a triggered hit, calls down a delayed strike at the floor under the hit role. After 0.3 s it
 * spawns an effect there, kills every other living role within 150 units, knocks each of them
 * back, and then plays a heavy haptic pulse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZALRIZA;

public class WeaponEffect12 : WeaponEffectBase {

    public GameObject EffectPrefab;

    public override void HitEnemy(Collider2D other, RoleBase roleBase) {
        base.HitEnemy(other, roleBase);
        // The strike needs the role's FloorObj, so a role without one gets no strike.
        if (!_isHasEffect||roleBase.FloorObj==null) {
            return;
        }

        StartCoroutine(RealizeEffect(roleBase));
    }

    public override void HitOther(Collider2D other, RoleBase roleBase) {
        base.HitOther(other, roleBase);
        if (!_isHasEffect || roleBase == null || roleBase.FloorObj == null) {
            return;
        }

        StartCoroutine(RealizeEffect(roleBase));
    }

    private IEnumerator RealizeEffect(RoleBase roleBase) { 
        // The floor position is captured before the wait, so the strike lands where the floor was
        // at hit time even if the floor object moves.
        var pos=roleBase.FloorObj.transform.position;
        yield return new WaitForSeconds(0.3f);
        var obj = GameObject.Instantiate(EffectPrefab);
        obj.transform.position = pos;
        // The effect's sound follows the global sound setting.
        obj.GetComponent<AudioSource>().enabled = AudioManager.Instance.IsPlaySound;
        GameObject.Destroy(obj, 1.2f);

        var colliders = Physics2D.OverlapCircleAll(pos, 150);
        // A role can own several colliders; this list makes sure each role is counted, rewarded
        // and knocked back only once.
        var effectedRoleList = new List<RoleBase>();
        var roleMine = GetComponent<WeaponSpear>().Role;
        for (int i = 0, iMax = colliders.Length; i < iMax; i++) {
            var col=colliders[i];
            var role = col.GetComponentInParent<RoleBase>();
            // Skips colliders with no RoleBase parent and the spear's own Role.
            if (role == null || role == roleMine) {
                continue;
            }

            if (effectedRoleList.Contains(role)) {
                continue;
            }

            // Living roles get the same kill bookkeeping as the other effects: one gold, one
            // defeat, SetStatus(true) and EnemyManager.Dead. Roles that are already dead are only
            // knocked back.
            if (!role.IsDead) {
                role.Hit(999999);
                Singleton<DataManager>.Instance.HitDeadAddGold(1);
                Singleton<DataManager>.Instance.AddEnemyCountDefeat();
                role.SetStatus(true);
                Singleton<EnemyManager>.Instance.Dead(role);
            }
            role.HitByLightningEffect(pos, 200000);
            effectedRoleList.Add(role);

        }

        TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Heavy);
    }
}

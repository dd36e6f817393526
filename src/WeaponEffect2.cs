/*
 * Poison effect. A triggered enemy hit attaches a poison object to the hit collider, and that
 * object damages the role over time.
 */
using UnityEngine;

public class WeaponEffect2 : WeaponEffectBase {

	public GameObject HitEffectPrefabObj;
	public override void HitEnemy(Collider2D other, RoleBase roleBase) {
		if (!_isHasEffect) {
			return;
		}
		// Skips the base call and hides the indicator itself.
		EffectHasObj.SetActive(false);

        // Parented to the hit collider so the poison follows the enemy.
        var poisonObj = GameObject.Instantiate(HitEffectPrefabObj,other.transform);
		poisonObj.transform.position = transform.position;
		poisonObj.GetComponent<WeaponEffect2Poison>().SetEffect(roleBase);
	}
}

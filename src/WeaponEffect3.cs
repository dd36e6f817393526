/*
 * A triggered hit on an enemy calls Recover on the role that owns the spear.
 */
using UnityEngine;

public class WeaponEffect3 : WeaponEffectBase {
	public override void HitEnemy(Collider2D other, RoleBase roleBase) {
		base.HitEnemy(other, roleBase);
		if (!_isHasEffect) {
			return;
		}
		GetComponent<WeaponSpear>().Role.Recover();
	}
}

/*
 * A triggered spear deals 100 times its damage. A kill releases the hinge joint on the hit part,
 * or the role's joints when that part has none.
 */
using UnityEngine;

public class WeaponEffect9 : WeaponEffectBase {

	public override int DamageChange(int damage) {
		return _isHasEffect ? damage * 100 : damage;
	}

	public override void HitEnemyDead(Collider2D other, RoleBase roleBase) {
		if (!_isHasEffect) {
			return;
		}
		var hingeJoint = other.GetComponent<HingeJoint2D>();
		if (hingeJoint) {
			hingeJoint.enabled = false;
		}
		else {
			roleBase.SetHingJoint2DStatus(false);
		}
	}
}

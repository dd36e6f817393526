/*
 * Fireball-style effect. A triggered spear deals 100 times its damage, and both a kill and a hit
 * on anything else set off an explosion at the spear's position.
 */
using UnityEngine;

public class WeaponEffect11 : WeaponEffectBase {

	public override int DamageChange(int damage) {
		return _isHasEffect ? damage * 100 : damage;
	}

	public override void HitEnemyDead(Collider2D other, RoleBase roleBase) {
		base.HitEnemyDead(other, roleBase);
		if (!_isHasEffect) {
			return;
		}
		var rigidbody2D = GetComponent<Rigidbody2D>();
		// Knocks the target back with 100 times the spear's speed, then stops the spear dead.
		roleBase.HitByFireBall(transform.position, rigidbody2D.velocity.magnitude * 100);
		rigidbody2D.velocity = Vector2.zero;
		ZALRIZA.Singleton<WeaponManager>.Instance.CreateFireballExplosion(transform.position);
	}

	public override void HitOther(Collider2D other, RoleBase roleBase) {
		base.HitOther(other, roleBase);
		if (!_isHasEffect) {
			return;
		}
		ZALRIZA.Singleton<WeaponManager>.Instance.CreateFireballExplosion(transform.position);
	}
}

/*
 * A triggered enemy hit fires one more spear from the impact point at a random angle.
 */
using UnityEngine;

public class WeaponEffect4 : WeaponEffectBase {

	public override void HitEnemy(Collider2D other, RoleBase roleBase) {
		if (!_isHasEffect) {
			return;
		}
		EffectHasObj.SetActive(false);
		var rigidbody2D=GetComponent<Rigidbody2D>();
		float force = rigidbody2D.velocity.magnitude;
		// Speed is capped at 2000, so the new spear's force tops out at 100000.
		force = force > 2000 ? 2000 : force;
		// The integer range gives -45 to 44 degrees.
		transform.localEulerAngles = new Vector3(0, 0, Random.Range(-45, 45));
		ZALRIZA.Singleton<WeaponManager>.Instance.CreateSpear(transform,force * 50, true, roleBase,Id);
	}
}

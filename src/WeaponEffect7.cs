/*
 * Split effect. 0.2 s after a triggered throw, a spear still in flight spawns an effect and two
 * copies, angled plus and minus 15 degrees, with matching force.
 */
using UnityEngine;
using ZALRIZA;

public class WeaponEffect7 : WeaponEffectBase {

	public GameObject EffectPrefab;

	public override void JudgeEffect() {
		base.JudgeEffect();
		if (!_isHasEffect) {
			return;
		}
		Invoke("RealizeEffect", 0.2f);
	}

	private void RealizeEffect() {
		var weaponSpear = GetComponent<WeaponSpear>();
		// If IsAttack is set by then, no split happens.
		if (weaponSpear.IsAttack) {
			return;
		}
		var obj = GameObject.Instantiate(EffectPrefab);
		obj.transform.position = transform.position;
		GameObject.Destroy(obj, 1.1f);

		float force = GetComponent<Rigidbody2D>().velocity.magnitude;

		var rotate = transform.localEulerAngles.z;

		// Each copy launches from this transform's pose turned 15 degrees one way or the other, so
		// an angle of 30 gives 45 and 15. The original angle is restored last.
		transform.localEulerAngles = new Vector3(0, 0, rotate + 15);
		var weaponAdd = Singleton<WeaponManager>.Instance.CreateSpear(transform, force * 50, true, weaponSpear.Role,Id);
		weaponAdd.GetComponent<WeaponEffect7>().SetNotEffect();

		transform.localEulerAngles = new Vector3(0, 0, rotate - 15);
		var weaponAdd2 = Singleton<WeaponManager>.Instance.CreateSpear(transform, force * 50, true, weaponSpear.Role,Id);
		weaponAdd2.GetComponent<WeaponEffect7>().SetNotEffect();

		transform.localEulerAngles = new Vector3(0, 0, rotate);
	}

	/// <summary>
	/// Cancelling the pending invoke keeps a copy, or any spear whose effect has been cleared, from
	/// splitting.
	/// </summary>
	public override void SetNotEffect() {
		base.SetNotEffect();
		if (IsInvoking("RealizeEffect")) {
			CancelInvoke("RealizeEffect");
		}
	}
}

/*
 * Runs the poison ticks once SetEffect arms it: five hits of 10 damage, one per second, after
 * which the object hides itself.
 */
using UnityEngine;

public class WeaponEffect2Poison : MonoBehaviour {
	private float _effectTime;
	private RoleBase _roleBase;
	private int _effectCount;
	private bool _isEffecting;

	public void SetEffect(RoleBase roleBase) {
		_roleBase = roleBase;
		_effectTime = Time.time;
		_effectCount = 0;
		_isEffecting = true;
	}

	void Update() {
		if (!_isEffecting) {
			return;
		}
		// The first tick comes one second after SetEffect; armed at 2.0 s, it ticks near 3, 4, 5,
		// 6 and 7 s.
		if (Time.time - _effectTime < 1) {
			return;
		}

		if (!_roleBase.IsDead) {
			if (_roleBase.Hit(10)) {
				ZALRIZA.Singleton<DataManager>.Instance.HitDeadAddGold(1);
				ZALRIZA.Singleton<DataManager>.Instance.AddEnemyCountDefeat();
				_roleBase.SetStatus(true);
				ZALRIZA.Singleton<EnemyManager>.Instance.Dead(_roleBase);
			}
		}
		// Advancing by exactly one second, rather than to Time.time, keeps the ticks on a
		// one-second grid even when frames arrive late.
		_effectTime++;
		_effectCount++;
		// Ticks keep counting after the role is dead, so the object still hides after the fifth.
		if (_effectCount >= 5 ) {
			gameObject.SetActive(false);
			_isEffecting = false;
		}
	}
}

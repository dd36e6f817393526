/*
 * Base for the per-weapon effects. JudgeEffect decides once per throw whether the effect fires and
 * shows EffectHasObj if it does. Subclasses act in the hit callbacks only while _isHasEffect is
 * set, and a hit hides the indicator.
 */
using UnityEngine;
using ZALRIZA;

public class WeaponEffectBase : MonoBehaviour {
	public GameObject EffectHasObj;
	public int Id = 1;
	protected bool _isHasEffect;

	public virtual void JudgeEffect() {
		Debug.Log("判断触发");

		// A weapon other than Id 1, used for the first time in a started game, always triggers.
		// The flag is saved to PlayerPrefs so this happens only once.
		var isFirstUse=Id != 1&&GameControl.Instance.IsStart && Singleton<EquipmentDataManager>.Instance.WeaponFirstUseDic[Id] == 0;
		if (isFirstUse) {
			Singleton<EquipmentDataManager>.Instance.WeaponFirstUseDic[Id] = 1;
			PlayerPrefs.SetInt("WeaponFirstUse" + Id, 1);
		}

		var probability = Singleton<EquipmentDataManager>.Instance.GetOneWeaponEffectProbability(Id, -1);
		// Otherwise a roll from 0 to 99 must land below the probability; a probability of 30 gives
		// a 30% chance.
		if (Random.Range(0, 100) >= probability && !isFirstUse) {
			EffectHasObj.SetActive(false);
			return;
		}

		_isHasEffect = true;
		EffectHasObj.SetActive(true);
	}


	public virtual int DamageChange(int damage) {
		Debug.Log("变更伤害");
		return damage;
	}

	public virtual void HitEnemy(Collider2D other, RoleBase roleBase) {
		Debug.Log("击中敌人");

		if (!_isHasEffect) {
			return;
		}
		EffectHasObj.SetActive(false);
	}

	public virtual void HitEnemyDead(Collider2D other, RoleBase roleBase) {
		Debug.Log("击中敌人并死亡");

	}

	public virtual void HitOther(Collider2D other, RoleBase roleBase) {
		Debug.Log("击中其他");

		if (!_isHasEffect) {
			return;
		}
		EffectHasObj.SetActive(false);
	}

	public virtual void SetNotEffect() {
		_isHasEffect = false;
		EffectHasObj.SetActive(false);
	}

}

/*
 * A triggered enemy hit grants one gold and shows a +1 prompt at the spear's position.
 */
using UnityEngine;

public class WeaponEffect5 : WeaponEffectBase {

	public override void HitEnemy(Collider2D other, RoleBase roleBase) {
		if (!_isHasEffect) {
			return;
		}
		EffectHasObj.SetActive(false);
        ZALRIZA.Singleton<DataManager>.Instance.ChangeGold(1);
        ZALRIZA.Singleton<PromptManager>.Instance.CreateAddGold2(1, transform.position);
	}
}

/*
 * When a throw's effect triggers, the player's controller creates a protective cover.
 */
using UnityEngine;

public class WeaponEffect8 : WeaponEffectBase {

	public override void JudgeEffect() {
		base.JudgeEffect();
		if (!_isHasEffect) {
			return;
		}

        ZALRIZA.Singleton<PlayerMgr>.Instance.PlayerContrl.CreateProtectiveCover();

	}

}

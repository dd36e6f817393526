/*
 * Once the throw's effect triggers, the spear grows to three times its x scale on all axes, e.g.
 * 0.5 becomes 1.5.
 */
using UnityEngine;
using DG.Tweening;

public class WeaponEffect6 : WeaponEffectBase {

    public override void JudgeEffect() {
        base.JudgeEffect();
        if (!_isHasEffect) {
            return;
        }
        var scale = transform.localScale.x * 3;
        transform.localScale = new Vector3(scale,scale,scale);
    }


}

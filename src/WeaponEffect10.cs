/*
 * When its effect has triggered, a hit on an enemy or on anything else spawns a short-lived hit
 * effect and two extra spears aimed at the hit point, one from below the screen and one from
 * above. Each extra spear launches from this object's own transform, which is moved into place for
 * the spawn and then put back.
 */
using UnityEngine;
using DG.Tweening;

public class WeaponEffect10 : WeaponEffectBase {

    public GameObject HitEffectPrefab;

    public override void HitEnemy(Collider2D other, RoleBase roleBase) {
        base.HitEnemy(other, roleBase);
        if (!_isHasEffect) {
            return;
        }

        GenerateEffect();
    }

    public override void HitOther(Collider2D other, RoleBase roleBase) {
        base.HitOther(other, roleBase);
        if (!_isHasEffect) {
            return;
        }
        GenerateEffect();
    }

    /// <summary>
    /// Moving this transform is how CreateSpear gets a start point and direction. pos and rotate
    /// are saved first so the spear ends where it was.
    /// </summary>
    private void GenerateEffect() {
        var effectObj = GameObject.Instantiate(HitEffectPrefab);
        effectObj.transform.position = transform.position;
        GameObject.Destroy(effectObj, 1.8f);

        var pos = transform.localPosition;
        var rotate = transform.localEulerAngles;
        // Spawn rows sit 100 units beyond the screen edges; with TrueHeight 1334, height is 767.
        var height = AdjustScreenControl.TrueHeight / 2 + 100;
        int width = (int)AdjustScreenControl.TrueWidth / 2;
        var weaponSpear = GetComponent<WeaponSpear>();
        // Integer Random.Range excludes the max, so x falls in [-500, width). A roll within 150 of
        // the hit x is pushed 150 right, e.g. pos.x 100 and a roll of 180 give 330.
        var newPos = new Vector3(Random.Range(-500, width), -height);
        if (Mathf.Abs(newPos.x - pos.x) < 150) {
            newPos.x += 150;
        }
        transform.localPosition = newPos;
        // Pointing right along pos - newPos aims the spear straight at the hit point.
        transform.right = pos - newPos;
        var spear = ZALRIZA.Singleton<WeaponManager>.Instance.CreateSpear(transform, 100000, true, weaponSpear.Role,Id);
        // The copy's effect is cleared so it cannot spawn more spears.
        spear.GetComponent<WeaponEffect10>().SetNotEffect();
        spear.GetComponent<WeaponSpear>().DefaultGS = 0;

        // The second spear comes from above, and a close roll is pushed 150 left instead.
        newPos = new Vector3(Random.Range(-width, width), height);
        if (Mathf.Abs(newPos.x - pos.x) < 150) {
            newPos.x -= 150;
        }
        transform.localPosition = newPos;
        transform.right = pos - newPos;
        spear = ZALRIZA.Singleton<WeaponManager>.Instance.CreateSpear(transform, 100000, true, weaponSpear.Role,Id);
        spear.GetComponent<WeaponEffect10>().SetNotEffect();
        spear.GetComponent<WeaponSpear>().DefaultGS = 0;
        transform.localPosition = pos;
        transform.localEulerAngles = rotate;
    

    }
}

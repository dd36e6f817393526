using ZALRIZA;

/// <summary>
/// 投矛的角色（敌人和主角）
/// </summary>
public class CasterRole : RoleBase
{
    public int WeaponId = 1;

    /// <summary>
    /// The player's aim range: throws from straight down to straight up, less the 72.8 degrees
    /// between the upper body and the weapon that PlayerControl applies.
    /// </summary>
    public void SetMinMaxEulerAngle()
    {
        MinEulerAngle = -90 - 72.8f;
        MaxEulerAngle = 90 - 72.8f;
    }

    public override void Attack(bool isPlayer, float force)
    {
        Singleton<WeaponManager>.Instance.CreateSpear(WeaponTrans, force, isPlayer, this, WeaponId);
    }
}

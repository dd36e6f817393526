/*
 * A role that fires arrows from its weapon point through WeaponManager, and on death also resets
 * its ArcherControl.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 弓箭手
/// </summary>
public class ArcherRole : RoleBase
{
    public LineRenderer BowLine;   // 弓弦
    public Transform ArmTrans;
    public Transform ArmTrans2;
    public Transform FootTrans;
    public Transform FootTrans2;

    public override void SetStatus(bool isDead)
    {
        base.SetStatus(isDead);
        if (isDead)
        {
            // This runs only on death, after the base class has made the body a ragdoll; revival
            // does not call it.
            GetComponent<ArcherControl>().DeadReset();
        }
    }

    public override void Attack(bool isPlayer, float force)
    {
        Singleton<WeaponManager>.Instance.CreateArrow(WeaponTrans, force, isPlayer, this);
    }
}

/*
 * Sword trigger. Once IsCanAttck is set, the first touch on a living player disarms the sword,
 * turns the player into a ragdoll and fails the level. Nothing happens while the swordsman is dead
 * or after the level is won.
 */
using UnityEngine;

/// <summary>
/// 剑士的剑：走到主角面前后可以攻击，砍中主角即死亡
/// </summary>
public class SwordmanAttack : MonoBehaviour
{
    public bool IsCanAttck { get; set; }

    private RoleBase _role;

    public void SetControl(SwordmanControl control)
    {
        _role = control.GetComponent<RoleBase>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!IsCanAttck || _role.IsDead || GameControl.Instance.IsSuccess)
        {
            return;
        }

        var role = other.GetComponentInParent<RoleBase>();
        if (!role || role.IsDead || role.GetComponent<PlayerControl>() == null)
        {
            return;
        }

        IsCanAttck = false;
        role.SetStatus(true);
        GameControl.Instance.Fail();
    }
}

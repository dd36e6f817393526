/*
 * Fires at the player every 4–5 seconds after a 0.6 second start delay, with no hit roll or draw
 * animation. Each shot picks a random whole-degree elevation, solves the power to reach the player
 * under fireball gravity, then turns the body and attacks in the same call.
 */
using System.Collections;
using UnityEngine;

public class FireballControl : MonoBehaviour
{
    private Transform _target;

    private float _power;

    private RoleBase _role;
    private Animator _anim;

    private void Awake()
    {
        _role = GetComponent<RoleBase>();
        _anim = GetComponent<Animator>();
    }

    private IEnumerator Start()
    {
        _target = PlayerMgr.Instance.PlayerContrl.transform;
        yield return new WaitForSeconds(0.6f);

        StartShooting();
    }

    private void StartShooting()
    {
        Invoke("FindAnglePowerAndAttack", Random.Range(4.0f, 5.0f));
    }

    private void FindAnglePowerAndAttack()
    {
        // Returning here schedules nothing, so firing stops for good once either side is dead.
        if (_role.IsDead || !_target)//已经死亡或者主角已经死亡
        {
            return;
        }

        float targetPosX = _target.position.x;
        float targetPosY = _target.position.y;

        float selfPosX = _role.WeaponTrans.position.x;
        float selfPosY = _role.WeaponTrans.position.y;

        float x = selfPosX - targetPosX;
        float y = selfPosY - targetPosY;

        // Whole degrees 0–29. At 0 the level-shot formula is used; otherwise v is the positive
        // root of c1·v² + c2·v + c3 = 0.
        int angle = Random.Range(0, 30);
        float v;
        if (angle == 0)
        {
            v = (selfPosX - targetPosX) * Mathf.Sqrt(Mathf.Abs(Physics2D.gravity.y * WeaponManager.Instance.FireballGravityScale / (2 * (selfPosY - targetPosY))));
        }
        else
        {
            float a = Mathf.Abs(Physics2D.gravity.y * WeaponManager.Instance.FireballGravityScale);
            float c1 = Mathf.Tan(angle * Mathf.PI / 180f) / a;
            float c2 = Mathf.Sqrt((2 * y + 10 / 2f * Mathf.Sqrt(angle)) / a);
            float c3 = -x;

            v = (-c2 + Mathf.Sqrt(c2 * c2 - 4 * c1 * c3)) / (2f * c1);
        }

        _power = Mathf.Abs(v) * 50;
        _power = _power / Mathf.Cos(angle * Mathf.PI / 180f);

        // 180 minus the elevation points the shot to the left, raised by that many degrees.
        _role.SetUpperBodyAngle(180 - angle);
        _role.Attack(false, _power);
        _anim.SetTrigger("attack");

        StartShooting();
    }
}

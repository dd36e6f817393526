/*
 * Drives an archer enemy's shot loop. After a start delay it repeats a cycle: wait 1–2 seconds,
 * roll hit or miss against _hitRate, pick a body angle on one side of _zeroAngle, and solve the
 * launch power for that angle. It then animates the bow draw by hand over 0.3 seconds and fires.
 * _angle, _power and _startTime carry values from the aiming step to the later steps. The steps
 * are chained through Invoke and StartCoroutine by method name, so renaming any of them breaks the
 * chain.
 */
using System.Collections;
using UnityEngine;

public class ArcherControl : MonoBehaviour
{
    private Transform _target;

    private float _power;
    private float _angle;
    private float _startTime;
    private float _previousAngle;

    private ArcherRole _role;

    private float _lastAttackTime;
    private float _zeroAngle;

    private Vector3 _defaultWeaponPos;
    private Vector3 _finalWeaponPos;

    private Vector3 _defaultArmPos;
    private Vector3 _defaultArmPos2;
    private Vector3 _finalArmPos;

    private Vector3 _defaultBowlinePos;
    private Vector3 _finalBowlinePos;

    private Vector3 _armStartPos;
    private Vector3 _armStartPos2;

    private float _hitRate;
    private Animator _anim;

    private void Awake()
    {
        _role = GetComponent<ArcherRole>();
        _anim = GetComponent<Animator>();
        _anim.enabled = false;

        CalPos();
        _role.BowLine.SetPosition(1, _defaultBowlinePos);

        _anim.enabled = true;
    }

    private IEnumerator Start()
    {
        _target = PlayerMgr.Instance.PlayerContrl.transform;
        yield return new WaitForSeconds(1.5f);

        if (_role.IsDead || !_target)//已经死亡或者主角已经死亡
        {
            yield break;
        }

        // From here on the arm, weapon and string are positioned by code each frame, so an enabled
        // Animator could overwrite them.
        _anim.enabled = false;
        _zeroAngle = 0;
        _role.ArmTrans.localPosition = _armStartPos;
        _role.ArmTrans2.localPosition = _armStartPos2;

        _hitRate = DataManager.Instance.GetHitRate(EnemyType.Archer);
        StartShooting();
    }

    /// <summary>
    /// The string's authored point 1 is taken as fully drawn, and its x gap from point 0 shifts the
    /// weapon and arm by the same amount. Example: point 0 at x 10 and point 1 at x 40 give an
    /// offset of 30, so the arm goes from -31 to -1.
    /// </summary>
    private void CalPos()
    {
        _defaultWeaponPos = _role.WeaponTrans.localPosition;
        _defaultArmPos = _role.ArmTrans.localPosition;
        _defaultArmPos2 = _role.ArmTrans2.localPosition;

        _armStartPos = new Vector3(-31, _role.ArmTrans.localPosition.y);
        _armStartPos2 = new Vector3(52, _role.ArmTrans2.localPosition.y);

        _finalBowlinePos = _role.BowLine.GetPosition(1);
        _defaultBowlinePos = new Vector3(_role.BowLine.GetPosition(0).x, _finalBowlinePos.y);

        float offSetPosX = _finalBowlinePos.x - _role.BowLine.GetPosition(0).x;
        _finalWeaponPos = new Vector3(_defaultWeaponPos.x + offSetPosX, _defaultWeaponPos.y);
        _finalArmPos = new Vector3(_armStartPos.x + offSetPosX, _armStartPos.y);
    }

    /// <summary>
    /// While the attack guide shows, this returns without scheduling anything, so the cycle stops
    /// until StartShooting runs again; otherwise aiming starts after a random 1–2 second pause.
    /// </summary>
    private void StartShooting()
    {
        // 引导攻击期间不發射
        if (GameControl.Instance.IsShowGuideAttack())
            return;

        Invoke("FindAngleAndPower", Random.Range(1f, 2f));
    }

    private void FindAngleAndPower()
    {
        if (_role.IsDead || !_target)//已经死亡或者主角已经死亡
        {
            return;
        }

        _role.WeaponTrans.gameObject.SetActive(true);

        // The int overload of Random.Range excludes 100, so the roll is 0–99 and a _hitRate of 30
        // hits 30 times in 100.
        bool ifHitPlayer = (Random.Range(0, 100) < _hitRate);
        float minAngle = _role.MinEulerAngle;
        float maxAngle = _role.MaxEulerAngle;

        if (ifHitPlayer)
        {
            minAngle = _zeroAngle;
        }
        else
        {
            maxAngle = _zeroAngle;
        }

        _angle = Random.Range(minAngle, maxAngle);
        _role.SetUpperBodyAngle(_angle);

        _role.WeaponTrans.localPosition = _finalWeaponPos;

        // Rerolls while the weapon's z tilt is positive and its tangent is at least the slope from
        // the weapon to the player. After 11 rerolls the angle falls back to _zeroAngle.
        float tempAngle;
        int max = 10;
        int index = 0;
        while ((tempAngle = _role.WeaponTrans.eulerAngles.z) > 0 && Mathf.Tan(tempAngle * Mathf.PI / 180f) >= ((_role.WeaponTrans.position.y - _target.position.y) / (_role.WeaponTrans.position.x - _target.position.x)))
        {
            _angle = Random.Range(minAngle, maxAngle);
            _role.SetUpperBodyAngle(_angle);
            tempAngle = _role.WeaponTrans.eulerAngles.z;

            if (tempAngle <= 0)
            {
                break;
            }

            index++;
            if (index > max)
            {
                _angle = _zeroAngle;
                _role.SetUpperBodyAngle(_angle);

                Debug.Log("连续取值角度都不对!!!");
                break;
            }
        }

        float targetPosX = _target.position.x;
        float targetPosY = _target.position.y;

        float selfPosX = _role.WeaponTrans.position.x;
        float selfPosY = _role.WeaponTrans.position.y;

        float x = selfPosX - targetPosX;
        float y = selfPosY - targetPosY;
        float angle = _role.WeaponTrans.eulerAngles.z;

        float v;
        float a = Mathf.Abs(Physics2D.gravity.y * WeaponManager.Instance.ArrowGravityScale);

        // Level shot: falling y takes sqrt(2y/a) seconds, so horizontal speed is x over that; x
        // 10, y 5, a 10 give v 10.
        if (Mathf.Abs(angle) < float.Epsilon)
        {
            angle = 0;
            v = x * Mathf.Sqrt(Mathf.Abs(a / (2 * y)));
        }
        else if (angle < 0)
        {
            // v is the positive root of c1·v² + c2·v + c3 = 0 by the quadratic formula.
            float c1 = Mathf.Tan(angle * Mathf.PI / 180f) / a;
            float c2 = Mathf.Sqrt((2f * y + 0f * Mathf.Sqrt(angle)) / a);
            float c3 = -x;

            v = (-c2 + Mathf.Sqrt(c2 * c2 - 4f * c1 * c3)) / (2f * c1);
        }
        else
        {
            // Rearranges y = tan(angle)·x + a·x²/(2v²) for v, the horizontal speed that covers x
            // while the height changes by y.
            v = Mathf.Sqrt(a * x * x / (2f * (y - (Mathf.Tan(angle * Mathf.PI / 180f) * x))));
        }

        // Dividing by the cosine turns horizontal speed into speed along the weapon, and the
        // factor 50 matches the /50 PlayerControl uses from force to speed; v 10 at 0° gives 500.
        _power = Mathf.Abs(v) * 50;
        _power = _power / Mathf.Cos(angle * Mathf.PI / 180f);

        //总会有一些误差,如果本次是打不中主角的,可以给些力度
        if (!ifHitPlayer)
        {
            _power = _power * Random.Range(1.1f, 1.5f);
        }

        _startTime = Time.time;
        StartCoroutine("Rotate");
    }

    /// <summary>
    /// Blends angle, arm, weapon and string toward the drawn pose over 0.3 s. The loop ends on the
    /// first frame with t above 1, which Lerp clamps to the end pose. If the archer dies, it exits
    /// without firing.
    /// </summary>
    private IEnumerator Rotate()
    {
        float t = 0;
        while (t <= 1)
        {
            if (_role.IsDead)//已经死亡了
            {
                yield break;//就不用开弓齐射了
            }

            t = (Time.time - _startTime) / 0.3f;

            _role.SetUpperBodyAngle(Mathf.Lerp(_previousAngle, _angle, t));

            _role.ArmTrans.localPosition = Vector3.Lerp(_armStartPos, _finalArmPos, t);

            _role.WeaponTrans.localPosition = Vector3.Lerp(_defaultWeaponPos, _finalWeaponPos, t);
            _role.BowLine.SetPosition(1, Vector3.Lerp(_defaultBowlinePos, _finalBowlinePos, t));

            yield return null;
        }

        Invoke("LaunchWeapon", 0.3f);

        _previousAngle = _angle;
    }

    private void LaunchWeapon()
    {
        if (_role.IsDead || !_target)//已经死亡或者主角已经死亡
        {
            return;
        }

        _role.BowLine.SetPosition(1, _defaultBowlinePos);
        _role.ArmTrans.localPosition = _armStartPos;

        _role.Attack(false, _power);
        DataManager.Instance.AttackHitRateAdd(EnemyType.Archer, ref _hitRate);

        // Weapon hides 0.05 s after release and the next cycle starts after 0.35 s, so each cycle
        // lasts about 1.95–2.95 s.
        Invoke("DelayHideWeapon", 0.05f);
        Invoke("DelayCanAttack", 0.35f);
    }

    private void DelayHideWeapon()
    {
        if (_role.IsDead)
        {
            return;
        }

        _role.WeaponTrans.gameObject.SetActive(false);
    }

    private void DelayCanAttack()
    {
        StartShooting();
    }

    public void DeadReset()
    {
        _role.ArmTrans.localPosition = _defaultArmPos;
        _role.ArmTrans2.localPosition = _defaultArmPos2;
        _role.FootTrans.localEulerAngles = _role.FootTrans2.localEulerAngles = Vector3.zero;
    }
}

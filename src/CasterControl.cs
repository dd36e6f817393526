/*
 * Runs a caster enemy's attack loop. After 1.3 seconds it levels the body to measure the
 * horizontal aim. Each cycle then waits 1–2 seconds, rolls hit or miss, picks a body angle on one
 * side of _zeroAngle, and solves the launch power using the spear gravity scale. It swings the
 * body to the aim over 0.3 seconds and fires 0.3 seconds later. Steps are chained by method name
 * through Invoke and StartCoroutine.
 */
using System.Collections;
using UnityEngine;
using ZALRIZA;

public class CasterControl : MonoBehaviour
{
    private Transform _target;

    private float _power;
    private float _angle;
    private float _startTime;
    private float _previousAngle;

    private RoleBase _role;

    private float _lastAttackTime;
    private Animator _anim;

    private float _zeroAngle;//施法者发射出水平方向的弹头时角度
    private float _hitRate;

    private void Awake()
    {
        _role = GetComponent<RoleBase>();
        _anim = GetComponent<Animator>();
    }

    private IEnumerator Start()
    {
        _target = PlayerMgr.Instance.PlayerContrl.transform;
        yield return new WaitForSeconds(1.3f);

        if (_role.IsDead || !_target) //已经死亡或者主角已经死亡
        {
            yield break;
        }

        _role.SetUpperBodyAngle(0);

        // Measured with the body at 0: a weapon z of 170 gives a _zeroAngle of 10.
        _zeroAngle = 180 - _role.WeaponTrans.eulerAngles.z;

        _hitRate = DataManager.Instance.GetHitRate(EnemyType.Caster);
        StartShooting();
    }

    private void StartShooting()
    {
        Invoke("FindAngleAndPower", Random.Range(1f, 2f));
    }

    private void FindAngleAndPower()
    {
        if (_role.IsDead || !_target) //已经死亡或者主角已经死亡
        {
            return;
        }

        // Roll is 0–99, so _hitRate reads as a percentage.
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

        float tempAngle;

        // Rerolling runs only when the weapon z is above 180, which is below the leftward
        // horizontal. It stops when the tilt reaches 180 or less or the slope test fails, and
        // falls back to _zeroAngle after 11 rerolls.
        if ((tempAngle = _role.WeaponTrans.eulerAngles.z) > 180)
        {
            tempAngle = tempAngle - 180;

            int max = 10;
            int index = 0;
            while ((tempAngle = _role.WeaponTrans.eulerAngles.z) > 180 && Mathf.Tan(tempAngle * Mathf.PI / 180f) >= ((_role.WeaponTrans.position.y - _target.position.y) / (_role.WeaponTrans.position.x - _target.position.x)))
            {
                _angle = Random.Range(minAngle, maxAngle);
                _role.SetUpperBodyAngle(_angle);
                tempAngle = _role.WeaponTrans.eulerAngles.z;

                if (tempAngle <= 180)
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
        }

        float targetPosX = _target.position.x;
        float targetPosY = _target.position.y;

        float selfPosX = _role.WeaponTrans.position.x;
        float selfPosY = _role.WeaponTrans.position.y;

        float x = selfPosX - targetPosX;
        float y = selfPosY - targetPosY;
        float angle = _role.WeaponTrans.eulerAngles.z;

        float v;
        float a = Mathf.Abs(Physics2D.gravity.y * WeaponManager.Instance.SpearGravityScale);

        // A z of 180 is a level shot, solved from the fall time of y.
        if (Mathf.Abs(angle - 180) < float.Epsilon)
        {
            angle = 0;
            v = x * Mathf.Sqrt(Mathf.Abs(a / (2 * y)));
        }
        else if (angle < 180)
        {
            //换算成数学里面的斜右上角度
            angle = 180 - angle;

            // Example: z 170 becomes 10°, and v is the positive root of c1·v² + c2·v + c3 = 0.
            float c1 = Mathf.Tan(angle * Mathf.PI / 180f) / a;
            float c2 = Mathf.Sqrt((2f * y + 0f * Mathf.Sqrt(angle)) / a);
            float c3 = -x;

            v = (-c2 + Mathf.Sqrt(c2 * c2 - 4f * c1 * c3)) / (2f * c1);
        }
        else
        {
            angle -= 180f;//本来角度是180~360,转换成0~180才好计算

            // Example: z 200 becomes 20°, then the trajectory equation is solved for horizontal
            // speed v.
            v = Mathf.Sqrt(a * x * x / (2f * (y - (Mathf.Tan(angle * Mathf.PI / 180f) * x))));
        }

        // Scaled by 50 and divided by the cosine to give power along the weapon; misses get
        // another 1.1–1.5×.
        _power = Mathf.Abs(v) * 50;
        _power = _power / Mathf.Cos(angle * Mathf.PI / 180f);

        if (!ifHitPlayer)
        {
            _power = _power * Random.Range(1.1f, 1.5f);
        }

        _startTime = Time.time;
        StartCoroutine("Rotate");
    }

    /// <summary>
    /// Only the upper body swings here, over 0.3 s. There is no death check, so LaunchWeapon's own
    /// check decides whether the shot happens.
    /// </summary>
    private IEnumerator Rotate()
    {
        float t = 0;
        while (t <= 1)
        {
            t = (Time.time - _startTime) / 0.3f;

            _role.SetUpperBodyAngle(Mathf.Lerp(_previousAngle, _angle, t));

            yield return null;
        }

        Invoke("LaunchWeapon", 0.3f);

        _previousAngle = _angle;
    }

    private void LaunchWeapon()
    {
        if (_role.IsDead || !_target) //已经死亡或者主角已经死亡
        {
            return;
        }

        // Fires, lets DataManager adjust _hitRate through ref, plays the attack animation, and
        // queues the next cycle after 0.35 s.
        _role.Attack(false, _power);

        DataManager.Instance.AttackHitRateAdd(EnemyType.Caster, ref _hitRate);

        _anim.SetTrigger("attack");

        Invoke("DelayCanAttack", 0.35f);
    }

    private void DelayCanAttack()
    {
        StartShooting();
    }

    private void Update()
    {
    }
}

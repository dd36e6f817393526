/*
 * Drives a fireball that flies under a launch force and explodes on most contacts. Init sets the
 * owner, the side and the force, and Update restores the prefab's gravity once the fireball moves.
 * OnTriggerEnter2D kills any role body it meets outright, destroys weapons it touches and knocks
 * helmets and shields away, then spawns an explosion and destroys the fireball.
 */
using UnityEngine;
using TapticPlugin;
using ZALRIZA;

public class WeaponFireBall : WeaponBase
{
    protected Rigidbody2D _mineRigidbody2D;
    protected bool _isPlayer;
    protected bool _isAttack;
    protected RoleBase _role;
    protected int _damage;

    private float _defaultGS;

    private float _time = -1;

    private void Awake()
    {
        _mineRigidbody2D = GetComponent<Rigidbody2D>();
        _defaultGS = _mineRigidbody2D.gravityScale;
        _damage = 200;
    }

    public void Init(float force, bool isPlayer, RoleBase role)
    {
        _isPlayer = isPlayer;
        _role = role;
        _mineRigidbody2D.gravityScale = 0;
        // Unlike the arrow, the force follows the rotated right axis.
        _mineRigidbody2D.AddForce(Quaternion.Euler(transform.localEulerAngles) * Vector3.right * force);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (_isAttack)
            return;
        
        // A protective cover only shows an explosion, and the fireball keeps flying.
        if (other.gameObject.CompareTag("ProtectiveCover"))
        {
            WeaponManager.Instance.CreateFireballExplosion(transform.position);
            TapticManager.Impact(ImpactFeedback.Medium);
            return;
        }
        if (other.gameObject.CompareTag("Person"))
        {
            var role = other.GetComponentInParent<RoleBase>();

            if (!role || role == _role)
                return;

            if (GameControl.Instance.IsSuccess && role.GetComponent<PlayerControl>() != null)
            {
                return;
            }

            // There is no damage roll: a living role is killed directly and passed to the enemy
            // manager, or the level fails when an enemy fireball reaches the player.
            _isAttack = true;

            if (!role.IsDead)
            {
                role.SetStatus(true);
                if (_isPlayer || role.GetComponent<PlayerControl>() == null)
                {
                    Singleton<EnemyManager>.Instance.Dead(role);

                    if (!_isPlayer)
                        Singleton<PromptManager>.Instance.CreatePuzzle(role.transform);
                }
                else
                {
                    GameControl.Instance.Fail();
                }
            }

            // Knockback scales with speed: at speed 8 the strength passed is 800.
            role.HitByFireBall(transform.position, _mineRigidbody2D.velocity.magnitude * 100);
            TapticManager.Impact(ImpactFeedback.Medium);
        }
        else
        {
            if (other.gameObject.CompareTag("Apple"))
            {
                _role.Recover();
                Destroy(other.gameObject);
                Singleton<EffectManager>.Instance.CreateHitSpark(transform.position);
                TapticManager.Impact(ImpactFeedback.Light);
                return;
            }

            // Other projectiles are destroyed, and the fireball still explodes afterwards.
            if (other.gameObject.CompareTag("Weapon") || other.gameObject.CompareTag("WeaponEnemy"))
            {
                Destroy(other.gameObject);
                TapticManager.Impact(ImpactFeedback.Heavy);
            }
            else if (other.gameObject.CompareTag("Helmet"))
            {
                other.GetComponent<Helmet>().HitFly(_mineRigidbody2D.velocity * 5);
                TapticManager.Impact(ImpactFeedback.Heavy);
            }
            else if (other.gameObject.CompareTag("Shield"))
            {
                other.GetComponent<Shield>().HitFly(_mineRigidbody2D.velocity * 5);
                TapticManager.Impact(ImpactFeedback.Heavy);
            }
            else if (other.gameObject.CompareTag("Floor"))
            {
                TapticManager.Impact(ImpactFeedback.Light);
            }
            else if (other.gameObject.CompareTag("FlickerArea")) //保护圈不能穿越
                return;
        }

        // Contacts that match none of the tags above also reach this point and explode; only
        // covers, apples, flicker areas and the shooter's own or missing roles let the fireball go
        // on.
        WeaponManager.Instance.CreateFireballExplosion(transform.position);
        Destroy(gameObject);
    }

    private void Update()
    {
        var velocity = _mineRigidbody2D.velocity;
        if (Mathf.Abs(velocity.x) > 0 && _mineRigidbody2D.gravityScale < float.Epsilon)
        {
            _mineRigidbody2D.gravityScale = _defaultGS;
            _time = Time.time;
        }
    }
}

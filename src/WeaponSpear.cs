/*
 * Drives a thrown spear through the same flight, strike and stick cycle as the arrow, with extra
 * hooks into a WeaponEffectBase for player spears. Init sets the side, the owner, the damage and
 * the force; for the player it also fetches the effect component and calls JudgeEffect.
 * OnTriggerEnter2D reports hits, kills and other contacts to that component. Update restores
 * gravity and then calls the virtual OnUpdate, which subclasses replace to change orientation in
 * flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TapticPlugin;
using ZALRIZA;

public class WeaponSpear : WeaponBase
{
    public GameObject TrailObj;

    protected Rigidbody2D _mineRigidbody2D;
    protected bool _isPlayer;
    protected bool _isAttack;
    protected RoleBase _role;
    protected int _damage;

    private float _defaultGS;

    /// <summary>
    /// Assigned only in Init for player spears, so every use below sits behind an _isPlayer check.
    /// </summary>
    private WeaponEffectBase _effectBase;

    private float _time = -1;

    private void Awake()
    {
        _mineRigidbody2D = GetComponent<Rigidbody2D>();
        _defaultGS = _mineRigidbody2D.gravityScale;
        TrailObj.SetActive(false);
        int count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        // Fallback damage until Init replaces it.
        _damage = 51;
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.05f);
        int count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }

        TrailObj.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        if (!_isAttack)
            TrailObj.SetActive(true);
    }

    public bool IsAttack
    {
        get { return _isAttack; }
    }

    public RoleBase Role
    {
        get { return _role; }
    }

    /// <summary>
    /// Lets other code change the gravity scale that Update restores after launch.
    /// </summary>
    public float DefaultGS
    {
        set { _defaultGS = value; }
    }

    /// <summary>
    /// Damage defaults to 51, which enemy spears keep because WeaponManager passes no value for
    /// them.
    /// </summary>
    public void Init(float force, bool isPlayer, RoleBase role, int damage = 51)
    {
        _isPlayer = isPlayer;
        _role = role;
        _damage = damage;
        _mineRigidbody2D.gravityScale = 0;
        _mineRigidbody2D.AddForce(Quaternion.Euler(transform.localEulerAngles) * Vector3.right * force);

        if (_isPlayer)
        {
            _effectBase = GetComponent<WeaponEffectBase>();
            _effectBase.JudgeEffect(); // 判断是否需要编辑武器                    
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (_isAttack)
            return;
        if (other.gameObject.CompareTag("Apple"))
        {
            _role.Recover();
            Destroy(other.gameObject);
            Singleton<EffectManager>.Instance.CreateHitSpark(transform.position);
            TapticManager.Impact(ImpactFeedback.Light);
            return;
        }


        // An enemy spear hit by a "Weapon" is pushed vertically by 30 times that object's y
        // velocity.
        if (other.gameObject.CompareTag("Weapon") && !_isPlayer)
        {
            transform.GetComponent<Rigidbody2D>().AddForce(Vector2.up * other.GetComponent<Rigidbody2D>().velocity.y * 30);
            TapticManager.Impact(ImpactFeedback.Heavy);
            return;
        }

        // Fireball contacts never make the spear stick; a player spear only reports the contact to
        // its effect component.
        if (other.gameObject.CompareTag("Fireball"))
        {
            if (_isPlayer) // 打中火球
            {
                _effectBase.HitOther(other, null);
            }
            return;
        }

        if (other.gameObject.CompareTag("FlickerArea")) //保护圈不能穿越
            return;
        // Player spears pass through protective covers, and enemy spears stop reacting at them.
        if (!_isPlayer && other.gameObject.CompareTag("ProtectiveCover")) //保护圈不能穿越 (玩家除外)
        {
            TapticManager.Impact(ImpactFeedback.Medium);
            return;
        }

        var role = other.GetComponentInParent<RoleBase>();

        if (!role || role == _role)
            return;

        // Player spears do nothing to roles before the game has started.
        if (!GameControl.Instance.IsStart && _isPlayer)
        {
            return;
        }

        if (GameControl.Instance.IsSuccess && role.GetComponent<PlayerControl>() != null)
        {
            return;
        }

        int enlarge = 1;

        // Set before any outcome so the spear handles a single strike.
        _isAttack = true;
        bool isHit = false;
        if (other.gameObject.CompareTag("Person"))
        {
            int type;
            // 是否需要编辑伤害值
            int damage = _isPlayer ? _effectBase.DamageChange(_damage) : _damage;
            if (other.name.StartsWith("Head"))
            {
                isHit = role.Hit(damage * 4);
                WeaponManager.Instance.CreateBloodHead(other.transform, transform.position, transform.localEulerAngles.z);
                type = 3;
            }
            else if (other.name.StartsWith("Body"))
            {
                isHit = role.Hit(damage * 2);
                enlarge = 2;
                type = 2;
            }
            else
            {
                isHit = role.Hit(damage);
                type = 1;
            }

            WeaponManager.Instance.CreateBlood(transform.position);
            // Type 4 overrides the zone code for a role dead after this hit, so the score, prompt
            // and headshot checks below then see 4.
            if (role.IsDead)
                type = 4;
            AudioManager.Instance.PlayAudio(type != 3 ? AudioPlayType.WeaponHitBody : AudioPlayType.WeaponHitHead);
            if (_isPlayer)
            {
                int score = Singleton<DataManager>.Instance.HitAddScore(type);
                Singleton<PromptManager>.Instance.CreateAddScore(role.Rigidbody2DArray[0].transform.position, score,
                    type == 3);
                if (type == 3)
                    StartView.Instance.ShowHeadShot();
                // Gold and counters change only when Hit reported a hit and the role is not yet
                // marked dead; that death is applied further down.
                if (isHit && !role.IsDead)
                    Singleton<DataManager>.Instance.HitDeadAddGold(type);
                if (role.IsBoss)
                    Singleton<WeaponManager>.Instance.AddBossHitWeapon(gameObject);

                if (isHit && !role.IsDead)
                {
                    if (type == 3)
                        Singleton<DataManager>.Instance.AddEnemyCountHeatshot();
                    else
                        Singleton<DataManager>.Instance.AddEnemyCountDefeat();
                }

                _effectBase.HitEnemy(other, role);
            }
            else if (role.GetComponent<PlayerControl>() && isHit == false)
            {
                AudioManager.Instance.PlayAudio(AudioPlayType.PlayerBeHitNoDead);
            }

            TapticManager.Impact(ImpactFeedback.Medium);
        }
        else if (other.gameObject.CompareTag("Helmet"))
        {
            // A helmet bounces the spear back. Its colliders go off, its velocity is replaced by a
            // reversed force five times as large, and it returns before sticking.
            TrailObj.SetActive(false);
            transform.GetComponentInChildren<Collider2D>().enabled = false;
            var velocity = _mineRigidbody2D.velocity;
            _mineRigidbody2D.velocity = Vector2.zero;
            _mineRigidbody2D.AddForce(-velocity * 5);
            other.GetComponent<Helmet>().HitFly(velocity);
            if (_isPlayer)
            {
                _effectBase.HitOther(other, role);
            }
            TapticManager.Impact(ImpactFeedback.Heavy);
            return;
        }
        else if (other.gameObject.CompareTag("Shield"))
        {
            other.GetComponent<Shield>().HitFly(_mineRigidbody2D.velocity);
            if (_isPlayer)
            {
                _effectBase.HitOther(other, role);
            }
            TapticManager.Impact(ImpactFeedback.Heavy);
        }
        else if (other.gameObject.CompareTag("Floor"))
        {
            if (_isPlayer)
            {
                _effectBase.HitOther(other, role);
            }
            TapticManager.Impact(ImpactFeedback.Light);
        }

        // Pushes the spear four times as far along its path as the arrow, parents it to the hit
        // collider, and switches off collision and simulation.
        transform.position += (Vector3) _mineRigidbody2D.velocity * 0.02f;
        transform.SetParent(other.transform);
        TrailObj.SetActive(false);
        transform.GetComponentInChildren<Collider2D>().enabled = false;
        transform.GetComponent<Rigidbody2D>().simulated = false;


        if (isHit)
        {
            if (!role.IsDead)
            {
                // Death handling matches the arrow's, except that player spears also tell the
                // effect component about the kill.
                role.SetStatus(true);
                if (_isPlayer || role.GetComponent<PlayerControl>() == null)
                {
                    Singleton<EnemyManager>.Instance.Dead(role);

                    if (_isPlayer)
                    {
                        _effectBase.HitEnemyDead(other, role);
                    }

                    if (!_isPlayer)
                        Singleton<PromptManager>.Instance.CreatePuzzle(role.transform);
                }
                else
                {
                    GameControl.Instance.Fail();
                }
            }

            // Knockback is the spear velocity times 700, doubled for body hits.
            other.GetComponent<Rigidbody2D>().AddForce(_mineRigidbody2D.velocity * 700 * enlarge);
        }
    }

    private void Update()
    {
        var velocity = _mineRigidbody2D.velocity;
        if (Mathf.Abs(velocity.x) > 0 && _mineRigidbody2D.gravityScale < float.Epsilon)
        {
            _mineRigidbody2D.gravityScale = _defaultGS;
            _time = Time.time;
        }

        // Runs after the gravity check, so subclasses replace only the orientation logic.
        OnUpdate();
    }

    protected virtual void OnUpdate()
    {
        if (_isAttack)
            return;
        // Points the spear's local x axis along its velocity until it strikes.
        transform.right = _mineRigidbody2D.velocity;
    }
}

/*
 * Drives a fired arrow: it flies under a launch force, turns to face its direction of travel, and
 * on its first qualifying trigger contact it applies damage, score and effects, then sticks to
 * what it hit. Init must follow spawning to set the owner, the side and the force. Update restores
 * gravity once the arrow moves and keeps it pointed. OnTriggerEnter2D sets _isAttack, which stops
 * rotation and every later contact.
 */
using System.Collections;
using UnityEngine;
using TapticPlugin;
using ZALRIZA;

public class WeaponArrow : WeaponBase
{
    public GameObject TrailObj;

    protected Rigidbody2D _mineRigidbody2D;
    protected bool _isPlayer;
    protected bool _isAttack;
    protected RoleBase _role;
    protected int _damage;

    private float _defaultGS;

    private float _time = -1;

    /// <summary>
    /// Children start hidden, and _damage is fixed at 51, the base for the head and body
    /// multipliers.
    /// </summary>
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

        _damage = 51;
    }

    /// <summary>
    /// Runs as a coroutine: children appear 0.05 s after spawn and the trail 0.05 s after that,
    /// unless the arrow has already struck.
    /// </summary>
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

    /// <summary>
    /// Gravity is zeroed so the launch force alone drives the start of the flight. The force
    /// follows the rotated left axis, so an arrow spawned with z rotation 0 is pushed toward
    /// negative x.
    /// </summary>
    public void Init(float force, bool isPlayer, RoleBase role)
    {
        _isPlayer = isPlayer;
        _role = role;
        _mineRigidbody2D.gravityScale = 0;
        _mineRigidbody2D.AddForce(Quaternion.Euler(transform.localEulerAngles) * Vector3.left * force);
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


        // An enemy arrow touched by a "Weapon" object is pushed vertically by 30 times that
        // object's y velocity: a y velocity of 4 gives a force of 120, and a negative one pushes
        // down.
        if (other.gameObject.CompareTag("Weapon") && !_isPlayer)
        {
            transform.GetComponent<Rigidbody2D>().AddForce(Vector2.up * other.GetComponent<Rigidbody2D>().velocity.y * 30);
            TapticManager.Impact(ImpactFeedback.Heavy);
            return;
        }

        if (other.gameObject.CompareTag("FlickerArea")) //保护圈不能穿越
            return;
        if (other.gameObject.CompareTag("ProtectiveCover")) //保护圈不能穿越
        {
            TapticManager.Impact(ImpactFeedback.Medium);
            return;
        }

        // Any collider under a RoleBase other than the shooter gets past this check, so helmets,
        // shields and floors that belong to a role also end the flight.
        var role = other.GetComponentInParent<RoleBase>();

        if (!role || role == _role)
            return;

        if (GameControl.Instance.IsSuccess && role.GetComponent<PlayerControl>() != null)
        {
            return;
        }

        int enlarge = 1;

        _isAttack = true;
        bool isHit = false;
        if (other.gameObject.CompareTag("Person"))
        {
            int type;
            // Damage depends on the hit zone: 204 for a collider whose name starts with "Head",
            // 102 for "Body" and 51 otherwise; body hits also double the knockback.
            if (other.name.StartsWith("Head"))
            {
                isHit = role.Hit(_damage * 4);
                WeaponManager.Instance.CreateBloodHead(other.transform, transform.position, transform.localEulerAngles.z);
                type = 3;
            }
            else if (other.name.StartsWith("Body"))
            {
                isHit = role.Hit(_damage * 2);
                enlarge = 2;
                type = 2;
            }
            else
            {
                isHit = role.Hit(_damage);
                type = 1;
            }

            WeaponManager.Instance.CreateBlood(transform.position);
            // Type 4 replaces the zone code when the role is dead after the hit, so the headshot
            // checks below then fail even for a head hit.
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
            }
            else if (role.GetComponent<PlayerControl>() && isHit == false)
            {
                AudioManager.Instance.PlayAudio(AudioPlayType.PlayerBeHitNoDead);
            }

            TapticManager.Impact(ImpactFeedback.Medium);
        }
        else if (other.gameObject.CompareTag("Helmet"))
        {
            // A helmet deflects the arrow instead of holding it. The arrow's collider goes off,
            // its velocity is replaced by a reversed force five times as large, the helmet gets
            // the old velocity, and the arrow returns before sticking.
            TrailObj.SetActive(false);
            transform.GetComponentInChildren<Collider2D>().enabled = false;
            var velocity = _mineRigidbody2D.velocity;
            _mineRigidbody2D.velocity = Vector2.zero;
            _mineRigidbody2D.AddForce(-velocity * 5);
            other.GetComponent<Helmet>().HitFly(velocity);
            TapticManager.Impact(ImpactFeedback.Heavy);
            return;
        }
        else if (other.gameObject.CompareTag("Shield"))
        {
            other.GetComponent<Shield>().HitFly(_mineRigidbody2D.velocity);
            TapticManager.Impact(ImpactFeedback.Heavy);
        }
        else if (other.gameObject.CompareTag("Floor"))
        {
            TapticManager.Impact(ImpactFeedback.Light);
        }

        // Moves the arrow slightly further along its path so it looks embedded, then parents it to
        // the hit collider so it moves with it; with collision and simulation off, it takes no
        // further part in physics.
        transform.position += (Vector3) _mineRigidbody2D.velocity * 0.005f;
        transform.SetParent(other.transform);
        TrailObj.SetActive(false);
        transform.GetComponent<Collider2D>().enabled = false;
        transform.GetComponent<Rigidbody2D>().simulated = false;


        if (isHit)
        {
            // If the shooter is the player or the victim is not, the enemy manager records the
            // death, and a puzzle prompt appears only for non-player shooters. An enemy arrow that
            // kills the player fails the level.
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

            // Knockback on the hit part is the arrow velocity times 100, doubled for body hits.
            other.GetComponent<Rigidbody2D>().AddForce(_mineRigidbody2D.velocity * 100 * enlarge);
        }
    }

    private void Update()
    {
        var velocity = _mineRigidbody2D.velocity;
        // Gravity returns on the first frame with horizontal speed, which comes after the physics
        // step applies the launch force.
        if (Mathf.Abs(velocity.x) > 0 && _mineRigidbody2D.gravityScale < float.Epsilon)
        {
            _mineRigidbody2D.gravityScale = _defaultGS;
            _time = Time.time;
        }

        if (_isAttack)
            return;

        // The angle to the left axis runs from 0 to 180 and is negated when the velocity points
        // upward: straight up gives -90, straight down gives 90.
        float angle = Vector2.Angle(_mineRigidbody2D.velocity, Vector2.left);

        if (Vector2.Angle(_mineRigidbody2D.velocity, Vector2.down) > 90)
        {
            angle = -angle;
        }

        transform.localRotation = Quaternion.Euler(0, 0, angle);
    }
}

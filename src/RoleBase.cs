/*
 * Holds a role's hit points and life state, plus the moves shared by every role: aiming the upper
 * body, attacking (a fireball through WeaponManager unless overridden) and pushing body parts away
 * from a blast. SetStatus works as a switch. Death turns the animator off and makes the listed
 * rigidbodies dynamic so the body falls, and switching back makes them kinematic again. Hit only
 * reports whether hp reached zero; callers decide whether to call SetStatus.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 角色基类：血量、死亡、上半身角度和攻击。火球怪直接使用本类，攻击时扔火球。
/// </summary>
public class RoleBase : MonoBehaviour
{
    public Transform WeaponTrans;           // 武器（发射点）
    public Transform UpperBodyTrans;        // 上半身
    public GameObject AppleObj;             // 苹果
    public Transform ApplePosTrans1;
    public Transform ApplePosTrans2;
    public GameObject FloorObj;             // 脚下的地面
    public Rigidbody2D[] Rigidbody2DArray;  // 身体各部位
    public float MinEulerAngle;
    public float MaxEulerAngle;
    public int MaxHp = 100;

    public bool IsBoss { get; set; }

    public bool IsDead { get; private set; }

    public bool IsFullHp
    {
        get { return _hp >= _maxHp; }
    }

    private int _hp;
    /// <summary>
    /// This follows the last SetHp call, not the MaxHp field, and IsFullHp and Recover both use it.
    /// </summary>
    private int _maxHp;

    // 每个生成的角色占一段显示层级，互不遮挡
    private static int _roleCount;

    private void Awake()
    {
        SetHp(MaxHp);
        var orderInLayer = GetComponent<RendererListOrderInLayer>();
        if (orderInLayer)
        {
            // The counter wraps after 300. The 300th role gets base 0, and the 301st gets 1 again
            // (base 100), sharing the first role's layers.
            _roleCount = (_roleCount + 1) % 300;
            orderInLayer.Sort(_roleCount * 100);
        }
    }

    public void SetHp(int hp)
    {
        _hp = hp;
        _maxHp = hp;
    }

    /// <summary>
    /// Returns true when this hit takes hp to 0 or below. A dead role takes no hit.
    /// </summary>
    public bool Hit(int damage)
    {
        if (IsDead)
        {
            return false;
        }

        _hp -= damage;
        if (IsBoss)
        {
            // Hp is not clamped, so the fraction sent for a boss can be negative.
            StartView.Instance.ChangeBossHp((float)_hp / _maxHp);
        }

        return _hp <= 0;
    }

    // 回满血
    public void Recover()
    {
        _hp = _maxHp;
        Singleton<EffectManager>.Instance.CreateRecover(transform);
    }

    /// <summary>
    /// Death turns the animator off and lets every body part fall as a ragdoll.
    /// </summary>
    public virtual void SetStatus(bool isDead)
    {
        IsDead = isDead;
        GetComponent<Animator>().enabled = !isDead;
        for (int i = 0; i < Rigidbody2DArray.Length; i++)
        {
            Rigidbody2DArray[i].bodyType = isDead ? RigidbodyType2D.Dynamic : RigidbodyType2D.Kinematic;
        }
    }

    public void SetUpperBodyAngle(float angle)
    {
        UpperBodyTrans.localEulerAngles = new Vector3(0, 0, angle);
    }

    public virtual void Attack(bool isPlayer, float force)
    {
        Singleton<WeaponManager>.Instance.CreateFireball(WeaponTrans, force, isPlayer, this);
    }

    public void HitByFireBall(Vector3 pos, float strength)
    {
        PushParts(pos, strength);
    }

    public void HitByLightningEffect(Vector3 pos, float strength)
    {
        PushParts(pos, strength);
    }

    // 身体各部位被推离pos
    private void PushParts(Vector3 pos, float strength)
    {
        for (int i = 0; i < Rigidbody2DArray.Length; i++)
        {
            // A part lying exactly at pos has a zero direction, which normalizes to zero, so that
            // part gets no push.
            Vector2 dir = Rigidbody2DArray[i].transform.position - pos;
            Rigidbody2DArray[i].AddForce(dir.normalized * strength);
        }
    }

    public void SetHingJoint2DStatus(bool isEnabled)
    {
        var joints = GetComponentsInChildren<HingeJoint2D>();
        for (int i = 0; i < joints.Length; i++)
        {
            joints[i].enabled = isEnabled;
        }
    }
}

/*
 * Turns mouse drags into the player's shots. Pressing sets an anchor, dragging more than 50 units
 * aims the upper body and scales force with drag length, and releasing fires with that force.
 * After firing it plays the attack animation and blocks input for 0.35 seconds. While dragging, a
 * dotted trajectory preview is rebuilt each frame. The other members pass equipment ids to the
 * equipment control and caster role, and spawn a protective effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Force range of a shot: 40000 at the 50-unit dead zone, 100000 at 350 units or more.
    /// </summary>
    private const int _MinForce = 40000;
    private const int _MaxForce = 100000;

    private RoleBase _role;

    private LineRenderer _pathLineRenderer;
    private LineControl _lineContrl;

    private Vector2 _lastPos;
    private float _curForce;
    private float _defaultForce;
    private float _forcePerPixel;

    private bool _isStartShoot;
    public CasterRole CasterRole;
    public PlayerEquipmentControl PlayerEquipmentContrl;

    public GameObject EffectPrefabObj;

    public bool IsFullHp
    {
        get { return _role.IsFullHp; }
    }

    public bool IsDead
    {
        get { return _role.IsDead; }
    }

    private bool _isPlayCastAnim;
    private Animator _anim;
    private int _weaponId;
    private int _helmetId;

    private void Awake()
    {
        _role = GetComponent<RoleBase>();
        _pathLineRenderer = _role.WeaponTrans.GetComponent<LineRenderer>();
        _lineContrl = _role.WeaponTrans.GetChild(1).GetComponent<LineControl>();
        _defaultForce = 70000f;
        _forcePerPixel = 200;

        _anim = GetComponent<Animator>();
    }

    private void Start()
    {
        CasterRole caster = _role as CasterRole;
        if (caster != null)
            caster.SetMinMaxEulerAngle();

        _role.SetHp(150);

        _lineContrl.gameObject.SetActive(false);
    }

    private void Update()
    {
        // No input is read during the cast animation, after death, or while the weapon object is
        // hidden.
        if (_isPlayCastAnim || !_role || _role.IsDead || !_role.WeaponTrans.gameObject.activeSelf)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (JudgeClickUI.Instance.IsClickUI())
            {
                return;
            }
            _isStartShoot = true;
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Anchor is kept in the parent's local space, so drag distances are measured in those
            // units.
            _lastPos = transform.parent.InverseTransformPoint(pos);
            _curForce = _MinForce;
        }

        if (Input.GetMouseButton(0))
        {
            if (!_isStartShoot)
            {
                return;
            }

            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 offsetpos = transform.parent.InverseTransformPoint(pos);
            float distance = Vector2.Distance(offsetpos, _lastPos);

            // 小于50半径不作为
            if (distance <= 50)
            {
                // -1 marks a cancelled drag, so releasing inside the dead zone does not fire.
                _curForce = -1;
                _lineContrl.gameObject.SetActive(false);
                return;
            }

            //第一步计算弓箭角度，用来决胜施法者手的角度
            float angle = Mathf.Atan2(offsetpos.y - _lastPos.y, offsetpos.x - _lastPos.x) * 180 / Mathf.PI;

            // Left of the anchor the angle is turned 180°, so a drag toward (-100, 100) gives 135°
            // and then -45°.
            if (offsetpos.x < _lastPos.x)
            {
                angle = (angle > 0) ? angle - 180 : angle + 180;
            }

            _role.SetUpperBodyAngle(angle - 72.8f);

            distance -= 50;
            distance = distance > 300 ? 300 : distance;

            //初始力度加上当前拉动距离产生的力度
            _curForce = _MinForce + distance * _forcePerPixel;

            DrawTrailLine();
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (_isStartShoot == false || _curForce <= 0)
            {
                _isStartShoot = false;
                return;
            }

            _isStartShoot = false;
            _role.Attack(true, _curForce);
            _lineContrl.gameObject.SetActive(false);

            _isPlayCastAnim = true;
            _anim.SetTrigger("attack");
            Invoke("DelayCanAttack", 0.35f);
        }
    }

    private void DelayCanAttack()
    {
        _isPlayCastAnim = false;
    }

    /// <summary>
    /// Speed is force / 50 along the weapon's facing. Each step adds 1% of that speed plus gravity
    /// times the step count, and only odd steps become points.
    /// </summary>
    private void DrawTrailLine()
    {
        //根据作用力计算初始速度
        Vector3 speed = Quaternion.Euler(_role.WeaponTrans.eulerAngles) * Vector3.right * _curForce;
        Vector3 totalSpeed = new Vector3(speed.x / 50, speed.y / 50);

        //计算每次移动速度
        Vector3 offSettmp = totalSpeed * 0.01f;

        Vector3 pos0 = _role.WeaponTrans.position;
        Vector3 pos1 = _role.WeaponTrans.position;
        Vector3 cur = pos1;

        int count = 0;

        //轨迹线
        List<Vector3> posList = new List<Vector3>();

        Vector3 gra = Vector3.up * Physics2D.gravity.y * WeaponManager.Instance.SpearGravityScale * 0.0001f;

        // 8 steps at minimum force, 15 at 70000 and 22 at maximum, giving 4, 8 and 11 points.
        float totalcount = 8 + 14 * ((_curForce - _MinForce) / (_MaxForce - _MinForce));

        while (count < totalcount)
        {
            count++;

            pos1 = cur + offSettmp + gra * count;
            if (count % 2 == 1)
            {
                posList.Add(pos1);
            }
            cur = pos1;
        }

        _lineContrl.SetPosition(posList);
        _lineContrl.gameObject.SetActive(true);
    }

    public void SetEquipment(int weaponId, int helmetId, int shieldId)
    {
        SetWeapon(weaponId);
        SetHelmet(helmetId);
        SetShield(shieldId);
    }

    public void SetWeapon(int id)
    {
        _weaponId = id;
        CasterRole.WeaponId = _weaponId;
        PlayerEquipmentContrl.ChangeWeapon(_weaponId);
    }

    public void SetHelmet(int id)
    {
        _helmetId = id;
        PlayerEquipmentContrl.ChangeHelmet(_helmetId);
    }

    public bool IsGoldHelmet
    {
        get
        {
            return _helmetId == 4;
        }
    }

    public void SetShield(int id)
    {
        PlayerEquipmentContrl.ChangeShield(id);
    }

    public bool IsHasShield
    {
        get { return PlayerEquipmentContrl.IsHasShield; }
    }

    public void HitShield()
    {
        PlayerEquipmentContrl.HitShield();
    }

    public void CreateProtectiveCover()
    {
        // Spawned as a child of the player, scaled 1.3 and offset from the player's origin.
        var obj = Instantiate(EffectPrefabObj, transform);
        obj.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        obj.transform.localPosition = new Vector3(-5, 118);
    }
}

/*
 * Walks a swordsman along x from its starting local position to EnemyManager's final x over 5
 * seconds. On arrival it stops, lets its SwordmanAttack child hit, and triggers the attack
 * animation once. Awake hands this control to that child.
 */
using UnityEngine;

public class SwordmanControl : MonoBehaviour
{
    private Animator _anim;
    private SwordmanRole _role;

    private Vector3 _curPos;
    private float _startPosX;
    private float _finalPosX;
    private float _moveTime;
    private bool _isStopMove;

    private SwordmanAttack _swordmanAttack;

    private void Awake()
    {
        _anim = GetComponent<Animator>();
        _role = GetComponent<SwordmanRole>();

        _swordmanAttack = GetComponentInChildren<SwordmanAttack>();
        _swordmanAttack.SetControl(this);
    }

    private void Start()
    {
        _curPos = transform.localPosition;
        _startPosX = _curPos.x;
        _finalPosX = EnemyManager.Instance.SwordmanFinalPos.x;
        _moveTime = Time.time;

        _isStopMove = false;
    }

    private void Update()
    {
        if (_isStopMove || !_role || _role.IsDead)//已经死亡
        {
            return;
        }

        // t reaches 1 after 5 seconds, and Lerp clamps it so x ends exactly at the final position.
        float t = (Time.time - _moveTime) / 5f;
        _curPos.x = Mathf.Lerp(_startPosX, _finalPosX, t);
        transform.localPosition = _curPos;
        if (t >= 1)
        {
            _isStopMove = true;

            _swordmanAttack.IsCanAttck = true;
            _anim.SetTrigger("attack");
        }
    }
}

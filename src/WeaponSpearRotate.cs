/*
 * Spins a spear at a constant rate while it flies, instead of aligning it with its velocity.
 */
using UnityEngine;

public class WeaponSpearRotate : WeaponSpear
{
    public bool IsClockwise;
    public float TimeCircle = 2;

    /// <summary>
    /// The spin starts from zero, not from the rotation the spear was spawned with.
    /// </summary>
    private Vector3 _eulerAngle = Vector3.zero;
    private float _speed = -1;

    protected override void OnUpdate()
    {
        if (_isAttack)
            return;
        if (_speed < 0)
        {
            // Computed once on first use: a TimeCircle of 2 gives 180 degrees per second.
            _speed = 360 / TimeCircle;
        }

        if (IsClockwise)
        {
            _eulerAngle.z -= _speed * Time.deltaTime;
            if (_eulerAngle.z < -360)
            {
                _eulerAngle.z += 360;
            }

            transform.localEulerAngles = _eulerAngle;
        }
        else
        {
            _eulerAngle.z += _speed * Time.deltaTime;
            if (_eulerAngle.z > 360)
            {
                _eulerAngle.z -= 360;
            }

            transform.localEulerAngles = _eulerAngle;
        }
    }
}

/*
 * DoShake arms a shake at DefaultStrength; each later Shake call jitters the camera inside a
 * sphere of the current strength around its Awake position and then lowers the strength by
 * Damping. With 30 and 2, sixteen jittered calls come before the one that puts the camera back.
 */
using UnityEngine;

/// <summary>
/// 摄像机摇晃
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float DefaultStrength = 30f;
    public float Damping = 2f;

    private bool _isStartShake;
    private float _curStrength;
    private Vector3 _recordVec;

    void Awake()
    {
        _recordVec = transform.position;
    }

    public void DoShake()
    {
        _isStartShake = true;
        _curStrength = DefaultStrength;
    }

    public void Shake()
    {
        if (!_isStartShake)
        {
            return;
        }

        if (_curStrength < 0)
        {
            transform.position = _recordVec;
            _isStartShake = false;
            return;
        }

        transform.position = _recordVec + UnityEngine.Random.insideUnitSphere * _curStrength;
        _curStrength -= Damping;
    }
}

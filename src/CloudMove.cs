/*
 * Moves this object right at SpeedX units per second; once x passes 2048 it jumps back by 2048, so
 * x stays within 0–2048 and the motion loops.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour
{
    private Vector3 _pos;
    public float SpeedX = 100f;

    private void Start()
    {
        _pos= transform.position;
    }

    private void Update()
    {
        _pos.x+=Time.deltaTime*SpeedX;
        if (_pos.x > 2048f)
        {
            _pos.x -= 2048;
        }
        transform.position = _pos;
    }
}

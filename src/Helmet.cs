/*
 * Makes a helmet absorb a set number of hits. While hits remain, its own collider is on and the
 * collider two levels up is off, so hits land on the helmet. On the final hit it turns that
 * collider back on and flies away under physics, then is destroyed 5 s later. Player helmets
 * detach with the hit's y reversed; enemy helmets are wrapped in a new root that is launched
 * upward.
 */
using UnityEngine;

/// <summary>
/// 头盔
/// </summary>
public class Helmet : MonoBehaviour
{
    public bool IsDestroy { get; private set; }
    private bool _isPlayer;
    /// <summary>
    /// A value of -1 means unset, and Start then defaults it to one hit. A SetHitCount call made
    /// before Start keeps its own value.
    /// </summary>
    private int _hitCount = -1;

    private void Start()
    {
        if (_hitCount < 0)
        {
            SetHitCount(1);
        }
    }

    public void SetHitCount(int count, bool isplayer = false)
    {
        _hitCount = count;
        _isPlayer = isplayer;
        GetComponent<Collider2D>().enabled = _hitCount > 0;
        // Requires the helmet to sit two levels below an object with a Collider2D.
        transform.parent.parent.GetComponent<Collider2D>().enabled = _hitCount <= 0;
    }

    public void HitFly(Vector2 direct)
    {
        _hitCount--;
        if (_hitCount > 0)
        {
            return;
        }
        transform.parent.parent.GetComponent<Collider2D>().enabled = true;
        if (_isPlayer)
        {
            transform.SetParent(null);

            GetComponent<Collider2D>().enabled = false;
            var rigidbody = gameObject.AddComponent<Rigidbody2D>();
            rigidbody.gravityScale = 100;
            // Reverses the hit's y and scales by 30; for example, direct (2, 3) gives force (60,
            // -90).
            rigidbody.AddForce(new Vector2(direct.x, -direct.y) * 30);
            rigidbody.AddTorque(direct.magnitude);
            Destroy(gameObject, 5);
        }
        else
        {
            // The enemy helmet moves under a new root at the same position. The root gets the
            // physics body and is the object destroyed.
            GameObject root = new GameObject("HelmetFly");
            root.transform.localEulerAngles = Vector3.zero;
            root.transform.localScale = Vector3.one;
            root.transform.position = transform.position;
            transform.SetParent(root.transform);

            GetComponent<Collider2D>().enabled = false;
            var rigidbody = root.AddComponent<Rigidbody2D>();
            rigidbody.gravityScale = 100;
            // y is fixed at 1100 before scaling, so enemy helmets always go up; direct.x 5 gives
            // (90, 19800).
            rigidbody.AddForce(new Vector2(direct.x, 1100) * 18);
            rigidbody.AddTorque(direct.magnitude);
            Destroy(root, 5);
        }

        IsDestroy = true;
    }
}

/*
 * Handles a shield that breaks after a set number of hits, one by default, then flies away under
 * physics and is destroyed 5 s later. Unlike Helmet, it doesn't toggle any colliders while intact.
 * Player shields detach with the hit's y reversed, and enemy shields get a new root launched
 * upward.
 */
using UnityEngine;

/// <summary>
/// 盾牌
/// </summary>
public class Shield : MonoBehaviour
{
    public bool IsDestroy { get; private set; }
    private bool _isPlayer;
    private int _hitCount = 1;

    public void SetHitCount(int count, bool isplayer = false)
    {
        _hitCount = count;
        _isPlayer = isplayer;
    }

    public void HitFly(Vector2 direct)
    {
        _hitCount--;
        if (_hitCount > 0)
        {
            return;
        }
        if (_isPlayer)
        {
            transform.SetParent(null);

            GetComponent<Collider2D>().enabled = false;
            var rigidbody = gameObject.AddComponent<Rigidbody2D>();
            rigidbody.gravityScale = 100;
            // A weaker launch than the helmet's: force is 10x the hit and torque 0.2x. For
            // example, direct (2, 3) gives force (20, -30).
            rigidbody.AddForce(new Vector2(direct.x, -direct.y) * 10);
            rigidbody.AddTorque(direct.magnitude * 0.2f);
            Destroy(gameObject, 5);
        }
        else
        {
            // A new root carries the enemy shield's physics body and is the object destroyed.
            GameObject root = new GameObject("ShieldFly");
            root.transform.localEulerAngles = Vector3.zero;
            root.transform.localScale = Vector3.one;
            root.transform.position = transform.position;
            transform.SetParent(root.transform);

            GetComponent<Collider2D>().enabled = false;
            var rigidbody = root.AddComponent<Rigidbody2D>();
            rigidbody.gravityScale = 100;
            // y is fixed at 2000 before scaling, so enemy shields always go up; direct.x 5 gives
            // (50, 20000).
            rigidbody.AddForce(new Vector2(direct.x, 2000) * 10);
            rigidbody.AddTorque(direct.magnitude * 0.2f);
            Destroy(root, 5);
        }

        IsDestroy = true;
    }
}

/*
 * A shield that scales up over 0.2 s and destroys the first fireball or enemy weapon it touches,
 * then goes away itself. If nothing touches it, it goes away on its own after 5 s.
 */
using UnityEngine;
using DG.Tweening;

public class WeaponEffect8ProtectiveCover : MonoBehaviour {

    float _time;
    // Use this for initialization
    void Start () {
        _time = Time.time;
        transform.localScale = Vector3.zero;
        transform.DOScale(1, 0.2f);
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.CompareTag("Fireball") || other.gameObject.CompareTag("WeaponEnemy")) {
            Destroy(other.gameObject);
            DestroyThis();
        }
    }

    private void Update() {
        if (Time.time - _time > 5) {
            DestroyThis();
        }
    }

    private void DestroyThis() {
        // The collider is disabled first so the shield cannot block more projectiles during the
        // 0.3 s fade before it is destroyed at 0.5 s.
        GetComponent<Collider2D>().enabled = false;
        GetComponent<SpriteRenderer>().DOFade(0,0.3f);
        Destroy(gameObject, 0.5f);
    }
}

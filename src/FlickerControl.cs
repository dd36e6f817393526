/*
 * Lets an enemy dodge weapon hits by teleporting. On contact with a Weapon-tagged trigger while
 * the role is alive, there is a 20% chance it plays the flicker effect and hides the parent for
 * 0.5 s. The parent then reappears at a new spawn position from EnemyManager.
 */
using UnityEngine;
using DG.Tweening;
using ZALRIZA;

/// <summary>
/// 闪烁
/// </summary>
public class FlickerControl : MonoBehaviour
{
    public RoleBase Role;
    Transform _parentTrans;

    private void Start()
    {
        _parentTrans = transform.parent;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (Role.IsDead)
        {
            return;
        }

        if (other.gameObject.CompareTag("Weapon"))
        {
            // Random.Range(0,100) < 80 covers 80 of the 100 values, leaving a 20% teleport chance.
            if (Random.Range(0, 100) < 80)
            {
                return;
            }

            Singleton<EffectManager>.Instance.CreateFlicker(_parentTrans.position);
            _parentTrans.gameObject.SetActive(false);
            Invoke("FlickerEnd", 0.5f);
        }
    }

    private void FlickerEnd()
    {
        _parentTrans.gameObject.SetActive(true);
        // Passing the old x frees that column before the new position takes one.
        _parentTrans.localPosition = Singleton<EnemyManager>.Instance.GetFlickerEnemyPos(_parentTrans.localPosition.x);
    }
}

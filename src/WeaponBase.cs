/*
 * Common base that lets WeaponManager keep every projectile kind in one list.
 */
using UnityEngine;

public abstract class WeaponBase : MonoBehaviour
{
}

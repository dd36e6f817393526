/*
 * Resets the world rotation to (-90, 0, 0) after each frame's updates, so a rotating parent never
 * tilts this object.
 */
using UnityEngine;

public class WeaponEffect2KeepRotate : MonoBehaviour {
	private Vector3 _rotate = new Vector3(-90, 0, 0);
	private void LateUpdate() {
		transform.eulerAngles = _rotate;
	}
}

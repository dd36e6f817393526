/*
 * Once at start, adds AdjustScreenControl's full OffsetWidthHalf to local x; the two-argument
 * Vector3 sets local z to zero.
 */
using UnityEngine;

public class AdjustRightMountain : MonoBehaviour
{
	private void Start ()
	{
	    transform.localPosition =
	        new Vector3(transform.localPosition.x + AdjustScreenControl.Instance.OffsetWidthHalf,
	            transform.localPosition.y);
	}
}

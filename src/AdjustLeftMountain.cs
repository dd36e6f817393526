/*
 * Once at start, adds half of AdjustScreenControl's OffsetWidthHalf to local x; the two-argument
 * Vector3 sets local z to zero.
 */
using UnityEngine;

public class AdjustLeftMountain : MonoBehaviour
{
    private void Start()
    {
        transform.localPosition = new Vector3(transform.localPosition.x + AdjustScreenControl.Instance.OffsetWidthHalf/2, transform.localPosition.y);
    }
}

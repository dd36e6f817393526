/*
 * Once at start, moves this object down by AdjustScreenControl's OffsetHeightHalf.
 */
using UnityEngine;
public class AdjustBgDown : MonoBehaviour
{
    private void Start()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - AdjustScreenControl.Instance.OffsetHeightHalf);
    }
}

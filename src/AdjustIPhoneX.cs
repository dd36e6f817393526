using UnityEngine;

/// <summary>
/// 异形屏适配
/// </summary>
public class AdjustIPhoneX : MonoBehaviour
{
    /// <summary>
    /// A public field, so Unity serializes it and it can be set per object in the Inspector.
    /// </summary>
    public bool IsUp = true;

    void Start()
    {
        // The safe-area inset in pixels, turned into design units.
        var safeArea = Screen.safeArea;
        float scale = AdjustScreenControl.TrueHeight / Screen.height;
        float inset = IsUp ? Screen.height - safeArea.yMax : safeArea.yMin;
        transform.localPosition += new Vector3(0, (IsUp ? -inset : inset) * scale);
    }
}

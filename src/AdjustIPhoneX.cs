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
    }
}

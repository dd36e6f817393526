using UnityEngine;

/// <summary>
/// 屏幕适配：场景按 2048 x 1536 的设计尺寸摆放，屏幕更宽或更高时多出的部分按设计单位算出
/// </summary>
public class AdjustScreenControl : MonoBehaviour
{
    private const float _DesignWidth = 2048f;
    private const float _DesignHeight = 1536f;

    public static AdjustScreenControl Instance { get; private set; }

    // 屏幕的设计单位宽高
    public static float TrueWidth { get; private set; }
    public static float TrueHeight { get; private set; }

    // 比设计尺寸多出的宽高的一半
    public float OffsetWidthHalf { get; private set; }
    public float OffsetHeightHalf { get; private set; }

    public void Init()
    {
        Instance = this;
        float aspect = (float)Screen.width / Screen.height;
        // Keeps the whole design area on screen: a wider screen shows more width, a taller one more
        // height.
        TrueWidth = Mathf.Max(_DesignWidth, _DesignHeight * aspect);
        TrueHeight = Mathf.Max(_DesignHeight, _DesignWidth / aspect);
        OffsetWidthHalf = (TrueWidth - _DesignWidth) / 2;
        OffsetHeightHalf = (TrueHeight - _DesignHeight) / 2;
        Camera.main.orthographicSize = TrueHeight / 2;
    }
}

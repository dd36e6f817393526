/*
 * Exposes H, S and V as 0 to 1 sliders and caches the required SpriteRenderer in Awake.
 */
using UnityEngine;

/// <summary>
/// 测试HSL颜色转换
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(SpriteRenderer))]
public class TestHSLToColor : MonoBehaviour
{
    [Range(0,1)]
    public float H = 1, S, V=1;
    private SpriteRenderer _sr;
    
    void Awake()
    {
        _sr = GetComponent<SpriteRenderer>();
    }
}

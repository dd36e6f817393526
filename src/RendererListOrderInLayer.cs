/*
 * Sort gives the renderers consecutive orders in array order: startOrder 10 yields 10, 11, 12.
 */
using UnityEngine;

/// <summary>
/// 游戏中显示层级
/// </summary>
public class RendererListOrderInLayer : MonoBehaviour
{
    public Renderer[] RendererArray;

    public void Sort(int startOrder)
    {
        for (var i = 0; i < RendererArray.Length; i++)
        {
            RendererArray[i].sortingOrder = startOrder + i;
        }
    }
}

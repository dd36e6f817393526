/*
 * Applies the inspector sorting layer and order to the attached MeshRenderer in Awake, in edit
 * mode too; an empty layer name keeps the current layer.
 */
using UnityEngine;

/// <summary>
/// 游戏中mesh显示层级
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
public class MeshRendererSortingLayer : MonoBehaviour
{
    public string SortingLayer;
    public int OrderInLayer;
    private MeshRenderer _mr;

    void Awake()
    {
        _mr = GetComponent<MeshRenderer>();

        if (!string.IsNullOrEmpty(SortingLayer))
        {
            _mr.sortingLayerName = SortingLayer;
        }

        _mr.sortingOrder = OrderInLayer;
    }
}

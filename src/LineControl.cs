/*
 * Draws an aiming line as one dot per point, using a pool of dots that only grows. New dots are
 * made only when more points arrive than ever before, and dots left over are hidden rather than
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 瞄准虚线：每个点一个圆点
/// </summary>
public class LineControl : MonoBehaviour
{
    public GameObject DotObj;

    private readonly List<Transform> _dotList = new List<Transform>();

    public void SetPosition(List<Vector3> posList)
    {
        for (int i = 0; i < posList.Count; i++)
        {
            if (i >= _dotList.Count)
            {
                _dotList.Add(Instantiate(DotObj, transform).transform);
            }

            _dotList[i].gameObject.SetActive(true);
            _dotList[i].position = posList[i];
        }

        // 多余的点隐藏
        for (int i = posList.Count; i < _dotList.Count; i++)
        {
            _dotList[i].gameObject.SetActive(false);
        }
    }
}

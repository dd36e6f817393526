/*
 * Reports whether the first touch has just begun over UI, first by EventSystem's pointer-over test
 * for that finger and then by raycasting every raycaster at the touch position. Mouse input is
 * ignored, and it returns false with no touches or after the Began phase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using ZALRIZA;

/// <summary>
/// 判断是否点击在UI上
/// </summary>
public class JudgeClickUI : Singleton<JudgeClickUI>
{
    public bool IsClickUI()
    {
        if (Input.touchCount > 0)
        {
            var t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                //方案一
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    return true;
                }

                //方案二
                var mousePos = Input.GetTouch(0).position;
                var eventDataCurrentPosition = new PointerEventData(EventSystem.current);
                eventDataCurrentPosition.position = new Vector2(mousePos.x, mousePos.y);
                var results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
                if (results.Count > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }
}

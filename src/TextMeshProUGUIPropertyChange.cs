/*
 * Applies the inspector's RaycastTarget flag to the required TextMeshProUGUI on Start, controlling
 * whether the text takes UI raycasts.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


[RequireComponent(typeof(TextMeshProUGUI))]
public class TextMeshProUGUIPropertyChange : MonoBehaviour
{
    public bool RaycastTarget;

    private void Start()
    {
        //raycastTarget是否允许射线检测
        //文字显示 一般系统写死为false  UGUI组件的默认是true
        GetComponent<TextMeshProUGUI>().raycastTarget = RaycastTarget;
    }
}

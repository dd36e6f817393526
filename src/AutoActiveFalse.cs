/*
 * Each time the object is enabled, waits AutoTime scaled seconds and then deactivates it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 自动关闭
/// </summary>
public class AutoActiveFalse : MonoBehaviour
{
    public float AutoTime = 0;

    private void OnEnable()
    {
        StartCoroutine(AutoFalse());
    }

    private IEnumerator AutoFalse()
    {
        yield return new WaitForSeconds(AutoTime);
        gameObject.SetActive(false);
    }
}

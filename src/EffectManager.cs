/*
 * Loads three particle prefabs once in Init and spawns them on request. Each spawned effect is
 * destroyed 2 seconds later. Init must run before any Create call, because the prefab fields start
 * null.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 特效管理
/// </summary>
public class EffectManager : Singleton<EffectManager>
{
    private GameObject _prefabRecover;
    private GameObject _prefabHitSpark;
    private GameObject _prefabFlicker;

    public void Init()
    {
        _prefabRecover = Resources.Load<GameObject>("Particle/Recover");
        _prefabHitSpark = Resources.Load<GameObject>("Particle/HitSpark");
        _prefabFlicker = Resources.Load<GameObject>("Particle/Flicker");
    }

    /// <summary>
    /// 创建恢复特效
    /// </summary>
    public void CreateRecover(Transform trans)
    {
        // Parented to trans so the recover effect follows it. The other two effects are placed
        // unparented at a fixed point.
        GameObject go = GameObject.Instantiate(_prefabRecover, trans);
        GameObject.Destroy(go, 2);
    }

    /// <summary>
    /// 创建击中火花特效
    /// </summary>
    public void CreateHitSpark(Vector3 pos)
    {
        GameObject go = GameObject.Instantiate(_prefabHitSpark);
        // With no parent, localPosition is the world position.
        go.transform.localPosition = pos;
        GameObject.Destroy(go, 2);
    }

    /// <summary>
    /// 创建闪烁特效
    /// </summary>
    public void CreateFlicker(Vector3 pos)
    {
        GameObject go = GameObject.Instantiate(_prefabFlicker);
        go.transform.localPosition = pos;
        GameObject.Destroy(go, 2);
    }
}

/*
 * Spawns a boss prefab under the given transform. It picks a config from the boss list by level
 * and loads the prefab from Resources by the config's Id.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// BOSS管理
/// </summary>
public class BossManager : Singleton<BossManager>
{
    public GameObject CreateBoss(Transform trans)
    {
        var list = Singleton<BossDataManager>.Instance.ConfigDataList;
        // Every three levels move one step through the list, wrapping around. For example, level 9
        // with four configs gives (9/3 - 1) % 4 = 2.
        var index = (Singleton<DataManager>.Instance.Level / 3 - 1) % list.Count;
        var configData = list[index];
        GameObject prefab = Resources.Load<GameObject>("Boss/" + configData.Id);
        var go = GameObject.Instantiate(prefab, trans);
        go.name = "boss";

        return go;
    }
}

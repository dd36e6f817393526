/*
 * Holds the current skin id, which starts at 2, and applies it. Setting SkinId collects every
 * SkinBase under the UI and game roots, calls ChangeSkin on each one, and shows the matching
 * background object. ChangeSkin toggles the id between the two skins.
 */
using System.Collections.Generic;
using UnityEngine;

// 皮肤管理器
public class SkinManager :MonoBehaviour
{
    public Transform UIParentTrans;
    public Transform GameParentTrans;

    public GameObject BgObj1;
    public GameObject BgObj2;

    public static SkinManager Instance { get; private set; }
    
    private void Awake()
    {
        Instance = this;
    }

    // 切换皮肤
    public void ChangeSkin()
    {
        // Any current value other than 2 switches to 2, so the toggle settles into alternating
        // between 1 and 2.
        SkinId = _skinId == 2 ? 1 : 2;
    }

    private int _skinId = 2;
    public int SkinId
    {
        get => _skinId;
        set
        {
            _skinId = value;
            
            // The list is rebuilt on every set, so skinnable objects added since the last switch
            // are included.
            var skinList = new List<SkinBase>();
            GetSelfComponent(UIParentTrans, skinList);
            GetSelfComponent(GameParentTrans, skinList);
            foreach (var skin in skinList)
            {
                skin.ChangeSkin();
            }

            if (_skinId == 1)
            {
                BgObj1.SetActive(true);
                BgObj2.SetActive(false);
            }
            else
            {
                BgObj1.SetActive(false);
                BgObj2.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Walks all descendants depth-first and collects each matching component; the root transform
    /// itself is not checked.
    /// </summary>
    public static void GetSelfComponent<T>(Transform tran, List<T> tList) where T : Component
    {
        int childCount = tran.childCount;
        if (childCount <= 0) return;

        for (int i = 0; i < childCount; i++)
        {
            var child = tran.GetChild(i);
            T comm = child.GetComponent<T>();
            if (null != comm)
            {
                tList.Add(comm);
            }
            GetSelfComponent(child, tList);
        }
    }
}

/*
 * Weapon tab. Init clones one template cell per saved weapon into a column with a 232-unit pitch
 * and sizes the scroll content to fit. While the tab is active, FrameUpdate marks the cells inside
 * the visible band as looked at, using the content's scroll offset and the screen height.
 */
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;

// 武器页面
public class WeaponView : MonoBehaviour
{
    public GameObject CellObj;
    public RectTransform ContentTrans;

    private readonly List<WeaponCell> _cellList = new List<WeaponCell>();

    public void Init()
    {
        var dataList = EquipmentDataManager.Instance.WeaponSaveData.DataList;
        var parentTrans = CellObj.transform.parent;
        for (var i = 0; i < dataList.Count; i++)
        {
            var obj = Instantiate(CellObj, parentTrans);
            obj.name = "Cell" + i;
            // Same 232 pitch as the helmet list, which JudgeCellLooked relies on.
            obj.transform.localPosition = new Vector3(10, -10 - i * 232);
            var cell = obj.GetComponent<WeaponCell>();
            cell.Init(dataList[i]);
            _cellList.Add(cell);
        }
        CellObj.SetActive(false);
        // The content reaches the last cell's bottom plus 5. For example, with 3 cells the last y
        // is -474, giving a height of 474 + 222 + 5 = 701.
        ContentTrans.sizeDelta = new Vector2(ContentTrans.sizeDelta.x, -_cellList[_cellList.Count - 1].transform.localPosition.y + 222 + 5);
    }

    // 刷新界面
    public void RefreshView()
    {
        for (var i = 0; i < _cellList.Count; i++)
        {
            _cellList[i].RefreshView();
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        for (var i = 0; i < _cellList.Count; i++)
        {
            _cellList[i].ResetSome();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Rolls up level-up damage texts and, while the tab is shown, checks which cells are looked at.
    /// </summary>
    public void FrameUpdate()
    {
        for (var i = 0; i < _cellList.Count; i++)
        {
            _cellList[i].FrameUpdate();
        }
        if (!gameObject.activeSelf) return;
        JudgeCellLooked();
    }

    // 判断Cell是否被看见
    private void JudgeCellLooked()
    {
        var dirY = AdjustScreenControl.TrueHeight - 307;
        float dirYMax = ContentTrans.localPosition.y;
        // Example: a true height of 1536 leaves 1229 visible units. Scrolled by 500, indexMin is
        // 500/232 truncated to 2 and indexMax is ceil(1729/232) = 8, so cells 2 through 7 are
        // marked.
        var indexMax = Mathf.CeilToInt((dirY + dirYMax) / 232);
        var indexMin = (int) (dirYMax / 232);

        for (var i = 0; i < _cellList.Count; i++)
        {
            _cellList[i].SetIsLooked(i >= indexMin && i < indexMax);
        }
    }
}
